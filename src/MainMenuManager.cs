/*
 * Runs the main menu. On wake it applies global settings, initializes the Facebook SDK and syncs
 * the sound sign. Its buttons then play a click through the persistent AudioManager and open the
 * game, the store page, the share sheet, the Play Games screens, the about dialog or the quit
 * prompt. Starting the game resets the ball's lives to 3 and uses the same delayed, single-use
 * scene load as the in-game buttons. Escape toggles the quit prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class MainMenuManager : MonoBehaviour {

    public float WaitingTimeToLoadScene = 0.5f;

    public GameObject AudioOFFSign;
    public GameObject FadingScreenGO;
    public GameObject AboutDialouge;
    public GameObject QuitMenu;

    private GameObject AudioManagerGO;

    bool isProcessing ;

    bool LoadSceneOnce = false;

    private void Awake()
    {
        SetGameSettings();
        SetSoundStuff();
    }

    private void SetGameSettings()
    {
        if (Application.bundleIdentifier.ToString() != "com.TalviVan.BalanceIt")
        {
            Crash(0);
        }
        
        // The 30 fps cap and the disabled sleep timeout apply to every later scene, since both are
        // global settings.
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        FB.Init();
    }

    void Crash(int i)
    {
        Crash(i++);
    }

    private void SetSoundStuff()
    {
        // This runs in Awake, so the lookup depends on AudioManager already existing and being
        // active.
        AudioManagerGO = GameObject.Find("AudioManager");
        if (AudioManager.AudioVolume == 0)
        {
            AudioOFFSign.SetActive(true);
        } else
        {
            AudioOFFSign.SetActive(false);
        }
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ToggleQuitMenu();
        }
    }

    public void PlayBTN()
    {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        StartCoroutine(LoadScene(1));
              
        // The coroutine runs synchronously up to its first yield, so the load has started, with
        // activation held, before the lives are reset; the new scene activates only after the
        // wait.
        GameManager.BallLifes = 3;
    }


    public void RateBTN() {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        string url = "https://play.google.com/store/apps/details?id=com.TalviVan.BalanceIt";
        Application.OpenURL(url);
    }

    public void ShareBTN() {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        // Guards against a second share coroutine while one is waiting for the end of the frame.
        if (!isProcessing)
        {
            StartCoroutine(ShareScreenshot());
        }
    }

    public void AboutBTN()
    {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        AboutDialouge.SetActive(true);
    }

    public void GPGShowAcheivments()
    {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        // Passing true means no retry is made if the player is not signed in.
        GetComponent<GPG>().ShowAchievments(true);
    }

    public void GPGShowLeaderBoard()
    {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        // Here ShowLeaderBoard starts sign-in when the player is not signed in, rather than
        // opening the board.
        GetComponent<GPG>().ShowLeaderBoard(true);
    }


    public void AboutXBTN()
    {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        AboutDialouge.SetActive(false);
    }



    public void ToggleAudioOnOrOFF()
    {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        // Volume is only ever 0 or 1. The click plays before the toggle, so turning sound off is
        // still heard and turning it on is silent.
        if (AudioManager.AudioVolume == 0)
        {
            AudioBTNClicked(true);
        }else
        {
            AudioBTNClicked(false);
        }

    }

    public void AudioBTNClicked(bool OnOrOFF)
    {
        if (OnOrOFF == true)
        {
            AudioManagerGO.GetComponent<AudioManager>().SoundOnOrOff(OnOrOFF);
            AudioOFFSign.SetActive(false);
        }
        else
        {
            AudioManagerGO.GetComponent<AudioManager>().SoundOnOrOff(OnOrOFF);
            AudioOFFSign.SetActive(true);
        }
    }


    public void YesQuitBTN()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    public void NoQuitBTN()
    {
        QuitMenu.SetActive(false);
    }

    private void FadingScreen(bool ShowOrHide)
    {
        if (ShowOrHide == true)
        {
            FadingScreenGO.GetComponent<Animator>().SetBool("IsShow", true);
        }
    }

    IEnumerator ShareScreenshot()
    {
        string subject = "https://play.google.com/store/apps/details?id=com.TalviVan.BalanceIt";
        
        // Shares the store link as both subject and text through an Android chooser titled "Share
        // Via"; no image is attached.
        isProcessing = true;
        yield return new WaitForEndOfFrame();

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), subject);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
        isProcessing = false;
    }

    void ToggleQuitMenu()
    {
        if (QuitMenu.activeSelf == true)
        {
            QuitMenu.SetActive(false);
        }
        else
        {
           QuitMenu.SetActive(true);
        }
    }

    IEnumerator LoadScene(int SceneNO)
    {
        if (LoadSceneOnce == false)
        {
            LoadSceneOnce = true;
            FadingScreen(true);
            AsyncOperation async = SceneManager.LoadSceneAsync(SceneNO);
            // Activation is held so the fade animation plays for WaitingTimeToLoadScene, 0.5
            // seconds by default, before the menu is replaced.
            async.allowSceneActivation = false;
            yield return new WaitForSeconds(WaitingTimeToLoadScene);
            async.allowSceneActivation = true;
        }
    }
}
