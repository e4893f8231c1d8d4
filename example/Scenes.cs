// The two scenes as the engine's scene files would make them: objects, components and wired fields.
// Art is not drawn, so objects are plain.
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each builder makes plain objects and sets the component fields the scene files would wire;
/// Engine calls them by build index through SceneManager.Builders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The menus and dialogues each scene wires, by object name; all start closed.
    /// </summary>
    public static readonly string[] Menus = { "PauseMenu", "RewardedVideoDialouge", "GameOverMenu", "AboutDialouge", "QuitMenu", "AudioOFFSign" };

    public static void Register()
    {
        // Index 0 is the main menu and 1 the game; assigning by index replaces any earlier
        // builder, as JobTests does with its own.
        SceneManager.Builders[0] = MainMenu;
        SceneManager.Builders[1] = Game;
    }

    public static void MainMenu()
    {
        // Both scenes make their own AudioManager; test A1 checks that after a reload only the
        // first one is left.
        AudioManagerObject();
        GameObject Manager = new GameObject("Manager");
        MainMenuManager Menu = Manager.AddComponent<MainMenuManager>();
        Manager.AddComponent<GPG>();
        Menu.AudioOFFSign = Closed("AudioOFFSign");
        Menu.FadingScreenGO = FadingScreen();
        Menu.AboutDialouge = Closed("AboutDialouge");
        Menu.QuitMenu = Closed("QuitMenu");
    }

    public static void Game()
    {
        AudioManagerObject();
        GameObject Camera = new GameObject("Main Camera");
        // The camera starts 2 below the ball, which sits at the origin, and 10 back on z.
        Camera.transform.position = new Vector3(0f, -2f, -10f);
        Camera.AddComponent<CameraFollowing>().CameraSpeed = 2f;
        GameObject Ball = new GameObject("Ball");
        Ball.AddComponent<Rigidbody2D>();
        Ball.AddComponent<BallMovment>();
        GameObject FirstStep = null;
        for (int i = 0; i < 4; i++)
        {
            GameObject Step = new GameObject("Step" + i) { tag = "Steps" };
            // Steps alternate sides going down, 3 apart: Step0 at (-1, -3), Step1 at (1, -6),
            // Step2 at (-1, -9), Step3 at (1, -12).
            Step.transform.position = new Vector3(i % 2 == 0 ? -1f : 1f, -3f * (i + 1));
            // The ?? keeps the first step made, Step0, for the Follower.
            FirstStep = FirstStep ?? Step;
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject Wall = new GameObject("Wall" + i) { tag = "Wall" };
            Wall.transform.position = new Vector3(i == 0 ? -3f : 3f, 0f);
        }
        new GameObject("Follower").AddComponent<FollowingScript>().StepToFollowGO = FirstStep;

        // The button handlers and the game logic share one object named Manager, so a message sent
        // to it reaches every component that has a method of that name.
        GameObject Manager = new GameObject("Manager");
        ButtonsManager Buttons = Manager.AddComponent<ButtonsManager>();
        GameManager Game = Manager.AddComponent<GameManager>();
        Manager.AddComponent<AdmobScript>();
        Manager.AddComponent<GPG>();
        Buttons.FadingScreenGO = FadingScreen();
        // Half a second between the fade and the load; the tests check that nothing has loaded
        // after 0.4 s and that the load has happened by 0.6 s.
        Buttons.WaitingTimeToLoadScene = 0.5f;
        Buttons.PauseMenu = Closed("PauseMenu");
        Buttons.AudioOFFSign = Closed("AudioOFFSign");
        Game.RewardedVideoDialouge = Closed("RewardedVideoDialouge");
        Game.GameOverMenu = Closed("GameOverMenu");
    }

    /// <summary>
    /// Clips: 0 click, 1 step hit, 2 wall hit, 3 other hit.
    /// </summary>
    private static void AudioManagerObject()
    {
        GameObject Audio = new GameObject("AudioManager");
        AudioManager Manager = Audio.AddComponent<AudioManager>();
        // The array order gives the clip numbers in the summary above.
        Manager.Sound = new[] { new AudioClip { name = "click" }, new AudioClip { name = "step hit" }, new AudioClip { name = "wall hit" }, new AudioClip { name = "other hit" } };
        Manager.BackGroundMusicSource = Audio.AddComponent<AudioSource>();
        Manager.BackGroundMusicSource.volume = 0.5f;
        Manager.ClickAndBallHitSoundsSource = Audio.AddComponent<AudioSource>();
    }

    private static GameObject FadingScreen()
    {
        GameObject Screen = new GameObject("FadingScreen");
        Screen.AddComponent<Animator>();
        return Screen;
    }

    private static GameObject Closed(string name)
    {
        // Made and then switched off: GameObject.Find cannot see it, but the fields hold it
        // directly, so SetActive(true) on them opens it.
        GameObject Menu = new GameObject(name);
        Menu.SetActive(false);
        return Menu;
    }
}
