/*
 * Adds a button that fakes an achievement: in the Editor through AchievementManager's coroutine,
 * otherwise through a call to a script function on the page hosting the player.
 */
using UnityEngine;

public class TesteAchievement : MonoBehaviour
{
    private void OnGUI()
    {
        // The button is 200 by 32 pixels, 10 pixels from the top and right edges.
        if (GUI.Button(new Rect(Screen.width - 210, 10, 200, 32), "Get Fake Achiev"))
        {
            if (Application.isEditor)
            {
                StartCoroutine(AchievementManager.mInstance.AchievementAwarded(
                        "http://i54.tinypic.com/2zjergy.png, Collect%200testando o espaco da fonte... espaco pequeno!!"));
            }
            else
            {
                Application.ExternalCall(
                "AchievementUnityComm.sendUnityAchievementAwarded",
                "http://images.partner.example/cards/first_sword_card.png,Collect%200%20Sword%20Card");
            }
        }
    }
}
