/*
 * Detects a key pressed a set number of times with at most delay seconds between presses. Update
 * must run every frame, because it advances the timer by frame time. It returns true on the press
 * that reaches the count, then resets. Example: times 2 and delay 0.3 fire on a second press
 * within 0.3 s.
 */
using UnityEngine;

public class KeyCombo {
	#region Private Fields
	private KeyCode code;
	private int times;
	private float delay;
	
	private bool pressed;
	private float timer;
	private int counter;
	#endregion
	
	#region Constructors
	public KeyCombo(KeyCode p_code, int p_times, float p_delay){
		code = p_code;
		times=p_times;
		delay = p_delay;
	}
	#endregion
	
	#region Public Methods
	public bool Update(){
		if(Input.GetKeyDown(code)){
			if(!pressed){
				pressed=true;
				counter++;
				timer=0;
			}else{
				if(timer<=delay){
					counter++;
					timer=0;
				}
			}
			// Checked after every press, so a one-press combo fires on the first one.
			if(counter == times){
				timer=0;
				counter=0;
				pressed=false;
				return true;
			}
		}
		
		// A gap longer than delay discards the partial sequence.
		if(timer>delay){
			counter=0;
			pressed=false;
			timer=0;
		}
		
		timer+=Time.deltaTime;
		return false;
	} 
	#endregion
}
