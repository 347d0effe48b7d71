/*
 * Singleton storing the score only as an encrypted string. The getter decrypts and parses it,
 * returning 0 while the string is empty, and the setter encrypts the number's text. On ENEMY_DIED
 * it adds 10 times the current combo hit count, with a minimum multiplier of 1, and updates the
 * GUI. Example: a hit count of 4 adds 40.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

	#region Serialized Fields

    #endregion

    #region Public Fields
    public static ScoreManager it;
    public int score
    {
        get
        {
            if (_score != string.Empty)
            {
                return int.Parse(Crypto.Decrypt(_score));
            }
            return 0;
            
        }
        set
        {
            _score = Crypto.Encrypt(value.ToString());
        }
    }
    #endregion

    #region Private Fields
	private string _score=string.Empty;
    #endregion

    #region Private Methods
    private void Awake()
    {
        it = this;
    }

    private void Start() {
        EnemiesManager.it.eventSystem.AddListener(EventListener);
    }

    private void EventListener(Events ev, params object[] args) {
        switch (ev) {
            case Events.ENEMY_DIED:
                IncreaseScore(10 * (Game.it.hitCount > 0 ? Game.it.hitCount : 1));
                break;
        }
    }

    public int IncreaseScore(int p_factor)
    {
        // The += decrypts once to read and encrypts once to write.
        score += p_factor;
        GUIManager.screenGame.SetPoints(score);
		return score;
    }
    #endregion

}
