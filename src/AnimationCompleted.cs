/*
 * Routes the end of an animation to the singleton controllers, which show arrows, pick the next
 * screen, return to the menu or restart the level.
 */
using UnityEngine;
using Controller;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AnimationCompleted : MonoBehaviour
{
    const int CUSTOM_SCREEN = 7;
    const int CREDITS_SCREEN = 7;
    void NotifyLabelAnimationHasBeenCompleted()
    {
        Event_C.Instance.Show_Arrows();
    }

    void GoToGameScreen()
    {
        if(SceneManager.GetActiveScene().name == "Custom Levels Screen")
        {
            // On the custom levels screen, index 0 opens the tutorial and fires this object's
            // Animator trigger "restart" instead of leaving. Any other index goes to the game
            // screen.
            if(CustomScreen.Instance.currentScreen == 0)
            {
                CustomScreen.Instance.OpenTutorial();
                GetComponent<Animator>().SetTrigger("restart");
            }
            else
                CustomScreen.Instance.GoToGameScreen();
        }
        else if (Overlord.Instance.currentLevel == CUSTOM_SCREEN)
            Menu_C.Instance.GoToCustomScreen();
        else
            Menu_C.Instance.GoToGameScreen();
    }

    void ReturnToMenuScreen()
    {
        Game_C.Instance.ReturnToMenuScreen();
    }

    void ReturnToMenuScreenFromCustom()
    {
        CustomScreen.Instance.ReturnToMenuScreen();
    }

    void RetryLevel()
    {
        Game_C.Instance.RestartLevel();
    }
}
