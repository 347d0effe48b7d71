/*
 * Plays one randomly chosen dialog as phrases scheduled one after another. It switches intro
 * cameras by a frame number taken from the intro clip's time at 60 frames per second. It moves the
 * game to IN_GAME at frameToStartGame and disables itself once the state leaves INTRO.
 */
using UnityEngine;

[System.Serializable]
public class IntroCamera {
	#region Serialized Fields
	public int frameToActivate;
	public bool wasActivated;
    public Camera camera;
    #endregion
}

[System.Serializable]
public class Dialog {
	#region Serialized Fields
	public DialogPhrase[] phrases;
	#endregion
}

[System.Serializable]
public class DialogPhrase {
	#region Serialized Fields
	public AudioClip audio;
	public float timeToNext;
	#endregion
}

public class Intro : MonoBehaviour {
	
	#region Serialized Fields
	public Animation introAnimation;
    public Animation stageIntroAnimation;
    public IntroCamera[] cameras;
	public int frameToStartGame;
	public Dialog[] dialogs;
	#endregion
	
    #region Private Fields

    private int currentCamera;
    private int currentFrame;

    #endregion
	
	#region Private Methods
	private void Start() {
		currentCamera = 0;
		// Picks an index from 0 to Length minus 1.
		int dialogIndex = Random.Range(0,dialogs.Length);
		float delay=0;
		for(int i = 0; i< dialogs[dialogIndex].phrases.Length; i++){
			// Declared inside the loop, so each delayed delegate plays its own phrase.
			AudioClip p_clip = dialogs[dialogIndex].phrases[i].audio;
			if(i==0){
				audio.PlayOneShot(dialogs[dialogIndex].phrases[i].audio);
			}else{
				// Each phrase waits for the previous phrase's timeToNext, or its clip length when
				// that is zero. Example: a 2-second first phrase with timeToNext 0, then a second
				// with timeToNext 1.5, start the second at 2 s and the third at 3.5 s.
				float t=dialogs[dialogIndex].phrases[i-1].timeToNext==0?dialogs[dialogIndex].phrases[i-1].audio.length:dialogs[dialogIndex].phrases[i-1].timeToNext;
				delay+=t;
				Timer.TimedFunction(delay, delegate{
					audio.PlayOneShot(p_clip,1f);
				});
			}
		}
        introAnimation["Take 001"].speed = .8f;
	}
	
	private void Update () {
		if (Game.it.state != GameStates.INTRO) {
			// Disabling stops later Updates; the rest of this frame still runs.
			enabled = false;
		}
		// Clip time becomes a 60 fps frame number; 2.5 s gives frame 150.
		currentFrame = (int)(introAnimation[introAnimation.clip.name].time*60);
        for(int i=0;i<cameras.Length;i++){
			// Each camera switches in once, disabling whichever camera was current.
			if(currentFrame>=cameras[i].frameToActivate && !cameras[i].wasActivated){
				cameras[currentCamera].camera.enabled=false;
				cameras[i].wasActivated=true;
				cameras[i].camera.enabled=true;
				currentCamera=i;
			}
        }
		
		if (currentFrame >= frameToStartGame){
			Game.it.ChangeState(GameStates.IN_GAME);
		}
		
	}
	#endregion
}
