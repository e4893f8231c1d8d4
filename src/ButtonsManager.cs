/*
 * Handles the in-game buttons: pause and resume, restart, return to the menu, the sound toggle,
 * share, and the offer to watch a video after death. Escape pauses while the ball is alive and
 * goes to the menu once it is dead. Scene changes go through one coroutine that starts the fade,
 * loads the scene in the background and activates it after WaitingTimeToLoadScene. The watch-video
 * choices hand off to AdmobScript and GameManager on the same object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ButtonsManager : MonoBehaviour
{

    private GameObject AudioManagerGO;
    public GameObject FadingScreenGO;
    public float WaitingTimeToLoadScene;
    public GameObject PauseMenu;
    public GameObject AudioOFFSign;
    bool isProcessing;

    bool LoadSceneOnce = false;

    void Start()
    {
        SetSoundStuff();
    }
    private void SetSoundStuff()
    {
        AudioManagerGO = GameObject.Find("AudioManager");
        // The sign shown on entry follows the static volume, so muting in one scene carries into
        // the next.
        if (AudioManager.AudioVolume == 0)
        {
            AudioOFFSign.SetActive(true);
        }
        else
        {
            AudioOFFSign.SetActive(false);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && BallMovment.Alive == true)
        {
            TogglePauseButton();
        }else if (Input.GetKeyDown(KeyCode.Escape) && BallMovment.Alive == false)
        {
            MainMenuButton();
        }
    }

    public void TogglePauseButton()
    {
        
        // Pausing is ignored once the ball is dead, so the pause menu only toggles during play.
        if (BallMovment.Alive == true)
        {
            AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
            if (PauseMenu.activeSelf == true)
            {
                PauseGame(false);
            }else
            {
                PauseGame(true);
            }
        }
    }

    public void RestartButton()
    {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        
        // Time scale is restored first because the load coroutine waits in scaled time; left at
        // zero after a pause, that wait would never end.
        Time.timeScale = 1f;
        StartCoroutine(LoadScene(1));
    }

    public void MainMenuButton()
    {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        
        Time.timeScale = 1f;
        StartCoroutine(LoadScene(0));
    }

    public void ResumeButton()
    {
        TogglePauseButton();
    }

    public void ShareBTN() {
        AudioManagerGO.GetComponent<AudioManager>().CallSound(0);
        if (!isProcessing)
        {
            StartCoroutine(ShareScreenshot());
        }
    }
    public void YesWatchVideoBTN()
    {
        // If neither ad is loaded nothing happens and the dialog stays open.
        GetComponent<AdmobScript>().ShowVideoOrBigAD();
    }

    public void NoWatchVideoBTN()
    {
        GetComponent<GameManager>().ShowRewardedVideodialouge(false);
        // The interstitial shows only if it is loaded; the run ends either way.
        GetComponent<AdmobScript>().ShowJustBigAD();
        GetComponent<GameManager>().DeathNow();
    }

    public void ToggleAudioButton()
    {
        if (AudioManager.AudioVolume == 0)
        {
            AudioOnOROff(true);
        }else
        {
            AudioOnOROff(false);
        }
    }
    private void PauseGame(bool StopOrResume)
    {
        if (StopOrResume == true)
        {
            PauseMenu.SetActive(true);
            // A time scale of zero stops physics steps and scaled time, which freezes the ball
            // while the menu is up.
            Time.timeScale = 0;
        }else
        {
            PauseMenu.SetActive(false);
            Time.timeScale = 1f;
        }
    }
    private void AudioOnOROff(bool OnOrOFF)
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

    private void FadingScreen(bool ShowOrHide)
    {
        if (ShowOrHide == true)
        {
            FadingScreenGO.GetComponent<Animator>().SetBool("IsShow", true);
        }
    }

    IEnumerator LoadScene(int SceneNO)
    {
        // The flag stops a second press from starting another load. It lasts only as long as this
        // object, which is destroyed with the old scene.
        if(LoadSceneOnce == false)
        {
            LoadSceneOnce = true;
            FadingScreen(true);
            AsyncOperation async = SceneManager.LoadSceneAsync(SceneNO);
            // With activation held back, the new scene loads while the fade plays and switches in
            // only after the wait.
            async.allowSceneActivation = false;
            yield return new WaitForSeconds(WaitingTimeToLoadScene);
            async.allowSceneActivation = true;
        }
    }

    IEnumerator ShareScreenshot()
    {
        string subject = "https://play.google.com/store/apps/details?id=com.TalviVan.BalanceIt";

        // isProcessing blocks overlapping shares until the Android chooser has been started; only
        // a text link is shared, with no image.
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
}
