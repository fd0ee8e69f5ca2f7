/*
 * Sets up the intro scene by making sure a game manager exists, stopping music and keeping the
 * screen awake. playNextScene undoes the sleep override, blocks skipping and fades to the next
 * scene.
 */
using UnityEngine;

public class IntroController : MonoBehaviour
{

    public GameObject gameManagerPrefab;
    private ScreenFaderController screenFader;


    private void Awake()
    {
        // Instance is read on the very next line, so the prefab must set it while it is being
        // instantiated.
        if (!GameManagerScript.Instance) {
            Instantiate(gameManagerPrefab);
        }

        GameManagerScript.Instance.StopMusic();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void playNextScene()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // Marking the skip control as clicked stops it from starting a second scene change.
        FindObjectOfType<SkipScript>().clicked = true; //to prevent scene skipping
        
        screenFader = FindObjectOfType<ScreenFaderController>();
        // Both inner branches load RunnerScene, so only isMediaOpened changes the destination, to
        // MainMenuScene.
        if (GameManagerScript.Instance.isMediaOpened) {
            screenFader.goToNextScene("MainMenuScene");
        } else {
            if (GameManagerScript.Instance.previouslyLoadedScene == "MainMenuScene")
            {
                screenFader.goToNextScene("RunnerScene");
            }
            else
            {
                screenFader.goToNextScene("RunnerScene");
            }
        }
        
        GameManagerScript.Instance.previouslyLoadedScene = "IntroGameScene";
    }
}
