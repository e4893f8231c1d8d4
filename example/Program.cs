// The engine's host part: starts in the game scene (the main menu stays behind its check), reads the
// player's actions from standard input, one a line, and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

const string Actions = "actions: tilt X | wait S | key escape | tap NAME | hit TAG | skip";
// Must come before Engine.Start, which calls the builder registered for the index it is given.
Scenes.Register();
Engine.Start(1);
// Engine.Start only builds the scene and sends Awake; this frame runs Start, so GameManager
// records the ball's starting height before any action.
Engine.Frame();
string Line;
while ((Line = Console.ReadLine()) != null)
{
    // Everything after the first space is the argument; an empty line falls to the action list.
    string[] Words = Line.Trim().Split(' ', 2);
    string Arg = Words.Length > 1 ? Words[1] : "";
    switch (Words[0])
    {
        case "tilt":
            Input.acceleration = new Vector3(float.Parse(Arg, CultureInfo.InvariantCulture), 0f);
            break;
        case "wait":
            // Runs Math.Round(S / 0.02) frames, so "wait 0.5" runs 25.
            Engine.Run(float.Parse(Arg, CultureInfo.InvariantCulture));
            break;
        case "key" when Arg == "escape":
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
            break;
        case "tap":
            GameObject.Find("Manager").SendMessage(Arg);
            Engine.Frame();
            break;
        case "hit":
            // Reuses the first live object with that tag, such as Step0 for "hit Steps", or makes
            // one that stays in the scene; no frame runs.
            GameObject Other = Engine.Objects.FirstOrDefault(o => o.tag == Arg) ?? new GameObject(Arg) { tag = Arg };
            GameObject.Find("Ball").SendMessage("OnCollisionEnter2D", new Collision2D(Other));
            break;
        case "skip":
            RewardBasedVideoAd.SkipNext = true;
            break;
        default:
            Console.WriteLine(Actions);
            continue;
    }
    Status();
}

static void Status()
{
    GameObject Ball = GameObject.Find("Ball");
    string Where = Ball ? FormattableString.Invariant($"({Ball.transform.position.x:0.00}, {Ball.transform.position.y:0.00})") : "none";
    // Closed menus are left out, as GameObject.Find ignores inactive objects.
    string Open = string.Join(", ", Scenes.Menus.Where(m => GameObject.Find(m)));
    Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex} | ball {Where} alive {BallMovment.Alive} | Score {GameManager.Score} | lives {GameManager.BallLifes} | time scale {Time.timeScale} | open: {(Open == "" ? "none" : Open)}");
}
