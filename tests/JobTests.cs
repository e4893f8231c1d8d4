// One test for each job in ../shared/JOBS.md, through the scenes that the example builds and the
// engine stand-in's loop, then the rules the jobs rest on. The engine's state is global: the tests
// run one at a time, each from a fresh start. Scene 0's objects are built and run behind the
// bundle-identifier check, and scene 0 itself is never loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so the constructor is each test's fresh start and
/// these fields belong to one test.
/// </summary>
public class JobTests
{
    const string StoreLink = "https://play.google.com/store/apps/details?id=com.TalviVan.BalanceIt";
    /// <summary>
    /// The build index of every scene builder call, in order, so a test can tell which scene loaded
    /// and how many times.
    /// </summary>
    readonly List<int> Loads = new List<int>();
    /// <summary>
    /// Receives everything the stubs print: sounds, ads, device and Play Games lines.
    /// </summary>
    readonly StringWriter Printed = new StringWriter();

    public JobTests()
    {
        // Engine.Reset leaves the statics below alone, so each is put back by hand.
        Engine.Reset();
        AudioManager.AudioVolume = 1f;
        GameManager.BallLifes = 3;
        GPG.IsSignedInGPG = false;
        RewardBasedVideoAd.SkipNext = false;
        // Builder 0 only records the load, so the main menu is never built by a load; builder 1
        // records and then builds the game.
        SceneManager.Builders[0] = () => Loads.Add(0);
        SceneManager.Builders[1] = () => { Loads.Add(1); Scenes.Game(); };
        Console.SetOut(Printed);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static GameObject Ball => Find("Ball");
    /// <summary>
    /// Find skips inactive objects and the bool conversion turns null into false, so this tells
    /// whether a menu is open.
    /// </summary>
    static bool Open(string name) => Find(name);
    static bool Fading => Find("FadingScreen").GetComponent<Animator>().GetBool("IsShow");

    static void Tap(string button)
    {
        Find("Manager").SendMessage(button);
        // One frame after the message lets Start, Update and any coroutine the handler started
        // move on.
        Engine.Frame();
    }

    static void Key()
    {
        // The key counts as down during this frame only; Frame clears it at the end.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
    }

    void StartGame()
    {
        // Engine.Start builds scene 1 through the test's builder, so the 1 it adds to Loads is
        // cleared; the frame runs Start, where GameManager takes the ball's starting height.
        Engine.Start(1);
        Engine.Frame();
        Loads.Clear();
    }

    /// <summary>
    /// Scene 0 behind its check: SetSoundStuff is sent instead of Awake, then Start runs.
    /// </summary>
    static void StartMenu()
    {
        // Built straight from Scenes, not through a load: Loads stays empty and the active scene
        // index stays 0 from Reset.
        Scenes.MainMenu();
        Find("AudioManager").SendMessage("Awake");
        Find("Manager").SendMessage("SetSoundStuff");
        Engine.Frame();
    }

    static void FallUntilLost()
    {
        // 500 frames are 10 seconds of game time at 0.02 s; the loop ends on the frame the ball is
        // lost.
        for (int i = 0; i < 500 && BallMovment.Alive; i++)
        {
            Engine.Frame();
        }
    }

    [Theory]
    [InlineData(1f, 1)]
    [InlineData(-1f, -1)]
    [InlineData(0f, 0)]
    public void G1_TiltPushesTheBallSideways(float tilt, int side)
    {
        StartGame();
        Input.acceleration = new Vector3(tilt, 0f);
        Engine.Run(0.5f);
        // Only the sign of x is checked, over 25 frames; with no tilt x stays 0, since the stub's
        // gravity pulls along y only.
        Assert.Equal(side, Math.Sign(Ball.transform.position.x));
    }

    [Theory]
    [InlineData("Steps", 2f, "step hit")]
    [InlineData("Wall", 2f, "wall hit")]
    [InlineData("Steps", 1.2f, "other hit")]
    [InlineData("Untagged", 2f, "other hit")]
    [InlineData("Steps", 0.9f, "")]
    public void G2_HitSoundsFollowTheTagAndSpeed(string tag, float speed, string sound)
    {
        StartGame();
        // Set straight on the body with no frame between, so the hit handler sees exactly this
        // speed; an empty expected sound means nothing was printed.
        Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -speed);
        Ball.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Other") { tag = tag }));
        Assert.Equal(sound == "" ? "" : "sound: " + sound + " at volume 1", Printed.ToString().Trim());
    }

    [Fact]
    public void G3_CameraEasesTowardTheBallWhileAliveAndFollowerKeepsToTheStep()
    {
        StartGame();
        Engine.Run(0.5f);
        Vector3 Camera = Find("Main Camera").transform.position;
        // Strictly between its start and 2 below the ball: the camera has moved toward the ball
        // but eased rather than jumped.
        Assert.True(Camera.y < -2f && Camera.y > Ball.transform.position.y - 2f);
        Assert.Equal((0f, -10f), (Camera.x, Camera.z));
        Vector3 Follower = Find("Follower").transform.position;
        Assert.Equal((0f, Find("Step0").transform.position.y, 0f), (Follower.x, Follower.y, Follower.z));
        // Once the ball is no longer alive, the camera must not move at all over the next 25
        // frames.
        BallMovment.Alive = false;
        Engine.Run(0.5f);
        Assert.Equal(Camera.y, Find("Main Camera").transform.position.y);
    }

    [Fact]
    public void G4_ALostBallStopsAndOpensTheVideoDialogue()
    {
        StartGame();
        FallUntilLost();
        float Y = Ball.transform.position.y;
        Assert.False(BallMovment.Alive);
        Assert.True(Y < Find("Main Camera").transform.position.y - 5f);
        // Score comes from FixedUpdate, which runs before the physics step, so the last frame's
        // drop may be missed; for y = -7.4 the range is 6 to 7.
        Assert.InRange(GameManager.Score, (int)-Y - 1, (int)-Y);
        Assert.True(Open("RewardedVideoDialouge") && !Open("GameOverMenu"));
    }

    [Fact]
    public void G4_WithNoLifeLeftALostBallEndsTheRun()
    {
        // Set after the constructor's reset to 3 and before the scene starts.
        GameManager.BallLifes = 0;
        StartGame();
        FallUntilLost();
        Assert.True(!Open("RewardedVideoDialouge") && Open("GameOverMenu"));
    }

    [Fact]
    public void G5_AWatchedVideoRevivesOnceThenNoVideoEndsTheRun()
    {
        StartGame();
        FallUntilLost();
        int Score = GameManager.Score;
        Tap("YesWatchVideoBTN");
        Vector3 Camera = Find("Main Camera").transform.position;
        Assert.True(BallMovment.Alive && !Open("RewardedVideoDialouge") && !Open("GameOverMenu"));
        Assert.Equal(2, GameManager.BallLifes);
        Assert.Equal(0f, Ball.transform.position.x);
        // Tap runs a frame after the revive, so the ball may have dropped from 2 above the camera,
        // but not below it.
        Assert.InRange(Ball.transform.position.y, Camera.y, Camera.y + 2f);
        Assert.Equal(Score, GameManager.Score);
        // The test expects this second loss to end the run, the one loaded video having been used
        // by the first.
        FallUntilLost();
        Assert.True(GameManager.Score > Score);
        Assert.True(!Open("RewardedVideoDialouge") && Open("GameOverMenu"));
    }

    [Fact]
    public void G5_AVideoClosedEarlyEndsTheRun()
    {
        StartGame();
        FallUntilLost();
        // Closed early, the stub fires no reward, so no life is spent and the run ends.
        RewardBasedVideoAd.SkipNext = true;
        Tap("YesWatchVideoBTN");
        Assert.True(!BallMovment.Alive && !Open("RewardedVideoDialouge") && Open("GameOverMenu"));
        Assert.Equal(3, GameManager.BallLifes);
    }

    [Fact]
    public void G6_DeclineShowsAnInterstitialAndEndsTheRun()
    {
        StartGame();
        FallUntilLost();
        Tap("NoWatchVideoBTN");
        Assert.Contains("ads: interstitial shows", Printed.ToString());
        Assert.True(!Open("RewardedVideoDialouge") && Open("GameOverMenu"));
    }

    [Theory]
    [InlineData(49, 0)]
    [InlineData(50, 1)]
    [InlineData(1000, 5)]
    public void G7_RunEndPostsTheScoreAndAchievementsWhenSignedIn(int score, int achievements)
    {
        // Starting from the menu signs in through the stub, which always succeeds, so the run end
        // below posts.
        StartMenu();
        Tap("PlayBTN");
        // 0.6 s passes the 0.5 s wait before the game scene loads.
        Engine.Run(0.6f);
        FallUntilLost();
        // Overrides the measured score just before the run ends, so that each case lands on its
        // threshold: 49 unlocks none, 50 one, 1000 all five, in order.
        GameManager.Score = score;
        Tap("NoWatchVideoBTN");
        Assert.Contains("Play Games: score " + score + " posted to YOUR_LEADERBOARD_ID", Printed.ToString());
        Assert.Equal(Enumerable.Range(1, achievements).Select(i => "Play Games: achievement unlocked YOUR_ACHIEVEMENT_ID_" + i),
            Printed.ToString().Split('\n').Where(l => l.Contains("achievement")));
    }

    [Fact]
    public void G7_SignedOutTheRunEndPostsNothing()
    {
        // Signed out because the constructor clears the flag and StartGame never passes through
        // the menu.
        StartGame();
        FallUntilLost();
        GameManager.Score = 1000;
        Tap("NoWatchVideoBTN");
        Assert.True(Open("GameOverMenu"));
        Assert.DoesNotContain("Play Games", Printed.ToString());
    }

    [Fact]
    public void G8_PauseAndResumeWhileAliveAndBackKeyToMenuOnceLost()
    {
        StartGame();
        Key();
        float Y = Ball.transform.position.y;
        // Run keeps counting frames while paused, but with timeScale 0 FixedUpdate and the physics
        // step are skipped, so the ball keeps its height.
        Engine.Run(0.2f);
        Assert.True(Open("PauseMenu") && Time.timeScale == 0f && Y == Ball.transform.position.y);
        Key();
        Assert.True(!Open("PauseMenu") && Time.timeScale == 1f);
        Tap("TogglePauseButton");
        Tap("ResumeButton");
        Assert.True(!Open("PauseMenu") && Time.timeScale == 1f);
        BallMovment.Alive = false;
        // Once the ball is lost, the pause button does nothing.
        Tap("TogglePauseButton");
        Assert.True(!Open("PauseMenu") && Time.timeScale == 1f);
        Key();
        Engine.Run(0.6f);
        Assert.Equal(new[] { 0 }, Loads);
    }

    [Theory]
    [InlineData("RestartButton", 1)]
    [InlineData("MainMenuButton", 0)]
    public void G9_ButtonLoadsItsSceneOnceAfterTheFadeEvenFromPause(string button, int scene)
    {
        StartGame();
        Key();
        // The button is sent twice, once with no frame, so the test checks that a second press
        // loads nothing more.
        Find("Manager").SendMessage(button);
        Tap(button);
        // The timeScale check matters: the stub's coroutine waits count scaled time, so at
        // timeScale 0 a wait before the load would never end.
        Assert.True(Fading && Time.timeScale == 1f);
        // 0.4 s is short of the 0.5 s wait; 0.2 s more passes it.
        Engine.Run(0.4f);
        Assert.Empty(Loads);
        Engine.Run(0.2f);
        Assert.Equal(new[] { scene }, Loads);
    }

    [Fact]
    public void G10_SoundToggleInTheGameSurvivesASceneLoad()
    {
        StartGame();
        Tap("ToggleAudioButton");
        Assert.True(AudioManager.AudioVolume == 0f && Open("AudioOFFSign"));
        Tap("RestartButton");
        Engine.Run(0.6f);
        Assert.Equal(new[] { 1 }, Loads);
        Assert.True(Open("AudioOFFSign"));
        // The restart button's click is the first sound printed, and it plays at the saved volume
        // 0.
        Assert.StartsWith("sound: click at volume 0", Printed.ToString());
        Tap("ToggleAudioButton");
        Assert.True(AudioManager.AudioVolume == 1f && !Open("AudioOFFSign"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void G11_ShareOpensTheChooserWithTheStoreLink(int scene)
    {
        if (scene == 1) StartGame(); else StartMenu();
        Tap("ShareBTN");
        // The expected text is the ToString of the stub's AndroidJavaObject: each class name with
        // the calls recorded on it, nested.
        Assert.Contains("device: shows android.content.Intent { createChooser(android.content.Intent { setAction(android.content.Intent.ACTION_SEND); setType(text/plain); "
            + "putExtra(android.content.Intent.EXTRA_SUBJECT, " + StoreLink + "); putExtra(android.content.Intent.EXTRA_TEXT, " + StoreLink + ") }, Share Via) }", Printed.ToString());
    }

    [Fact]
    public void M1_StartUpShowsTheSavedSoundAndSignsIn()
    {
        AudioManager.AudioVolume = 0f;
        StartMenu();
        Assert.True(Open("AudioOFFSign") && GPG.IsSignedInGPG);
        Assert.Contains("Play Games: signed in", Printed.ToString());
    }

    [Fact]
    public void M2_PlayResetsLivesAndLoadsTheGameOnce()
    {
        GameManager.BallLifes = 1;
        StartMenu();
        // Sent twice; lives go back to 3 and only one load follows.
        Find("Manager").SendMessage("PlayBTN");
        Tap("PlayBTN");
        Assert.True(Fading && GameManager.BallLifes == 3);
        Engine.Run(0.6f);
        Assert.Equal(new[] { 1 }, Loads);
        Assert.True(Ball && SceneManager.GetActiveScene().buildIndex == 1);
    }

    [Fact]
    public void M3_RateOpensTheStorePage()
    {
        StartMenu();
        Tap("RateBTN");
        Assert.Contains("device: opens " + StoreLink, Printed.ToString());
    }

    [Fact]
    public void M4_AboutOpensAndCloses()
    {
        StartMenu();
        Tap("AboutBTN");
        Assert.True(Open("AboutDialouge"));
        Tap("AboutXBTN");
        Assert.False(Open("AboutDialouge"));
    }

    [Fact]
    public void M5_PlayGamesScreensWhenSignedInAndLeaderboardSignsInWhenSignedOut()
    {
        StartMenu();
        Tap("GPGShowAcheivments");
        Tap("GPGShowLeaderBoard");
        Assert.Contains("Play Games achievements: ", Printed.ToString());
        // Nothing has been posted yet, so GetValueOrDefault gives a best of 0.
        Assert.Contains("Play Games leaderboard YOUR_LEADERBOARD_ID: best 0", Printed.ToString());
        // Signed out, the achievements screen prints nothing and the leaderboard button signs in
        // again.
        GPG.IsSignedInGPG = false;
        Printed.GetStringBuilder().Clear();
        Tap("GPGShowAcheivments");
        Tap("GPGShowLeaderBoard");
        Assert.DoesNotContain("Play Games achievements", Printed.ToString());
        Assert.True(GPG.IsSignedInGPG);
    }

    [Fact]
    public void M6_SoundToggleInTheMenu()
    {
        StartMenu();
        Tap("ToggleAudioOnOrOFF");
        Assert.True(AudioManager.AudioVolume == 0f && Open("AudioOFFSign"));
        Tap("ToggleAudioOnOrOFF");
        Assert.True(AudioManager.AudioVolume == 1f && !Open("AudioOFFSign"));
    }

    [Fact]
    public void M7_BackKeyTogglesTheQuitPrompt()
    {
        StartMenu();
        Key();
        Assert.True(Open("QuitMenu"));
        Key();
        Assert.False(Open("QuitMenu"));
        // A third press reopens the prompt so NoQuitBTN has something to close.
        Key();
        Tap("NoQuitBTN");
        Assert.False(Open("QuitMenu"));
        Tap("YesQuitBTN");
        Assert.Contains("device: the game quit", Printed.ToString());
    }

    [Fact]
    public void A1_TheFirstAudioManagerSurvivesAndLaterCopiesGo()
    {
        StartGame();
        GameObject First = Find("AudioManager");
        Tap("RestartButton");
        Engine.Run(0.6f);
        Assert.Equal(new[] { 1 }, Loads);
        // The very same instance, not just one object of that name.
        Assert.Equal(new[] { First }, Engine.Objects.Where(o => o.name == "AudioManager"));
    }

    [Fact]
    public void A2_TheGameSceneRequestsBothAds()
    {
        // The rewarded video is one static instance that Engine.Reset does not touch; Show clears
        // a video loaded by an earlier test, so the check below sees only the game scene's own
        // request.
        RewardBasedVideoAd.Instance.Show();
        StartGame();
        Assert.True(Find("Manager").GetComponent<AdmobScript>().IsVideoLoaded());
        Printed.GetStringBuilder().Clear();
        Tap("ShowJustBigAD");
        Assert.Contains("ads: interstitial shows", Printed.ToString());
    }
}
