/*
 * Signs in to Google Play Games on the menu scene, then reports achievements and leaderboard
 * scores and opens their screens only once sign-in has succeeded. The static IsSignedInGPG flag
 * survives scene loads, so initialization runs only in scene 0 and only until a sign-in succeeds.
 * Every report and display method checks that flag first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GPG : MonoBehaviour {

    public static bool IsSignedInGPG = false;

    // Use this for initialization
    void Start () {
        InitilizeGPG();
	}

    private void InitilizeGPG()
    {
        // Build index 0 is the first scene in the build; in any other scene this does nothing, so
        // sign-in retries started from there have no effect.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0 && IsSignedInGPG == false)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            SignInGPGS();
        }
    }

    public void SignInGPGS()
    {
        // Authentication finishes through the callback; a failed attempt leaves the flag false, so
        // a later call can try again.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                IsSignedInGPG = true;
            }
        });
    }

    public void AddAchievment(int AcheivmentNO)
    {
        if (IsSignedInGPG == true)
        {
            switch (AcheivmentNO)
            {
                case 1:
                    // Reporting 100.0 progress unlocks the achievement in one step; numbers
                    // outside 1 to 5 report nothing.
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
                    });
                    break;

                case 2:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
                    });
                    break;

                case 3:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
                    });
                    break;

                case 4:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) => {
                    });
                    break;

                case 5:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0, (bool success) => {
                    });
                    break;
            }
        }
    }

    public void PostInLeaderBoard(int BestScore)
    {
        if(IsSignedInGPG == true)
        {
            Social.ReportScore(BestScore, "YOUR_LEADERBOARD_ID", (bool success) => {
            });
        }
    }

    public void ShowAchievments(bool WithoutSign)
    {
        if(IsSignedInGPG == true)
        {
            Social.ShowAchievementsUI();
        }
        else if (WithoutSign == false)
        {
            // The retry passes true, so the second call either shows the UI or gives up and never
            // loops; a sign-in slower than the 0.1 second wait shows nothing.
            StartCoroutine(ShowAchievmentsOrLeaderBoardAfterSigningIn(true));
        }
    }

    private IEnumerator ShowAchievmentsOrLeaderBoardAfterSigningIn(bool AchievmentOrLeaderBoard)
    {
        InitilizeGPG();
        yield return new WaitForSeconds(0.1f);
        if(AchievmentOrLeaderBoard == true)
        {
            ShowAchievments(true);
        }
        else
        {
            ShowLeaderBoard(true);
        }
    }

    public void ShowLeaderBoard(bool SignInIfNot)
    {
        if(IsSignedInGPG == true)
        {
              PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        } else
        {
            // When not signed in, this only starts sign-in; the board opens on a later call.
            InitilizeGPG();
        }
    }

    public void CheckAcheivmentsProgress()
    {
        // The checks are independent, so a score of 160 reports achievements 1, 2 and 3 each time
        // this runs.
        if (GameManager.Score >= 50)
        {
            AddAchievment(1);
        }
        if (GameManager.Score >= 100)
        {
            AddAchievment(2);
        }
        if (GameManager.Score >= 150)
        {
            AddAchievment(3);
        }
        if (GameManager.Score >= 500)
        {
            AddAchievment(4);
        }
        if (GameManager.Score >= 1000)
        {
            AddAchievment(5);
        }
    }
}
