using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The game's start: does the engine's part. Builds the scene, runs the frames and takes typed
/// commands, one a line; after each it prints the game state and the UI on screen.
/// </summary>
public class Runner
{
    const string Commands = "commands: wait S, tap, space, a button's name, look, ad finish, ad skip, net off, net on, quit";
    public Scene scene;
    public bool quit;
    Dictionary<string, Action> buttons;

    public Runner()
    {
        Engine.Reset();
        scene = new Scene();
        GameController game = scene.game;
        // The buttons, as the scene wires them.
        buttons = new Dictionary<string, Action>
        {
            ["playBtn"] = () => { game.StartGame(); game.PlayClickSound(); },
            ["replayBtn"] = () => { game.RestartGame(); game.ReplayClickSound(); },
            ["rateBtn"] = game.RateGame,
            ["shareBtn"] = game.ShareScore,
            ["addScoreToLeadBtn"] = game.AddScoreToLeaderboard,
            ["showLeadBtn"] = game.ShowLeaderboard,
            ["continueScreen"] = game.RevivePlayerShowAd,
            ["continueMsgScreen"] = game.HideContinueMsg,
        };
    }

    public string Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        command = string.Join(" ", words);
        // An ad on screen covers the game, and the engine runs no frame under it.
        if ((words.FirstOrDefault() == "wait" || command == "tap" || command == "space" || buttons.ContainsKey(command)) && (Advertisement.isShowing || AppLovin.IsShowing()))
            return "an ad is on screen";
        switch (command)
        {
            case "tap": Engine.Step(tap: true); break;
            case "space": Engine.Step(space: true); break;
            case "ad finish":
            case "ad skip":
                bool watched = words[1] == "finish";
                if (!Advertisement.Close(watched) && !AppLovin.Close(watched))
                    return "no ad on screen";
                break;
            case "net off": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "net on": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "look": return Look() + State();
            case "quit":
                Engine.Quit();
                quit = true;
                return "bye";
            default:
                if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    for (int i = 0; i < Math.Round(seconds / Engine.step); i++)
                        Engine.Step();
                }
                else if (buttons.ContainsKey(command))
                {
                    if (GameObject.Find(command) == null)
                        return command + " is not on screen";
                    buttons[command]();
                }
                else
                    return Commands;
                break;
        }
        Engine.EndFrame();
        return State();
    }

    /// <summary>
    /// The game state, then every UI object on screen with its text.
    /// </summary>
    public string State()
    {
        IEnumerable<string> shown = new[] { scene.logo.transform.parent, scene.canvas.transform }
            .SelectMany(Descendants).Where(t => t.gameObject.activeInHierarchy).Select(t =>
            {
                Text text = t.GetComponent<Text>();
                if (text == null)
                    return t.gameObject.name;
                return t.gameObject.name + " \"" + text.text.Replace("\n", " ").Trim() + "\"" + (text.color.Equals(Color.red) ? " (red)" : "");
            });
        return "[" + scene.game.GetGameState() + "] " + string.Join(" | ", shown);
    }

    /// <summary>
    /// What the renderer would draw: the camera's size, then each active object at the top of the
    /// scene that it or a child draws, with its position and the sprite of it or its first child.
    /// </summary>
    string Look()
    {
        CultureInfo inv = CultureInfo.InvariantCulture;
        string seen = "camera " + scene.cam.GetComponent<Camera>().orthographicSize.ToString("0.00", inv) + "\n";
        foreach (GameObject o in Engine.Scene().Where(o => o.transform.parent == null && o.activeSelf))
        {
            if (!new[] { o.transform }.Concat(Descendants(o.transform)).Any(t => t.GetComponent<SpriteRenderer>() != null))
                continue;
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>() ?? (o.transform.childCount > 0 ? o.transform.GetChild(0).GetComponent<SpriteRenderer>() : null);
            Vector3 p = o.transform.position;
            seen += o.name + " " + p.x.ToString("0.00", inv) + "," + p.y.ToString("0.00", inv) + (sprite?.sprite != null ? " " + sprite.sprite.name : "") + "\n";
        }
        return seen;
    }

    static IEnumerable<Transform> Descendants(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }

    /// <summary>
    /// The device at launch, as the optional arguments in either order: its screen size in pixels,
    /// WIDTHxHEIGHT, and offline, for a device with no connection.
    /// </summary>
    static int Main(string[] args)
    {
        bool sized = false, offline = false;
        foreach (string arg in args)
        {
            string[] size = arg.Split('x');
            if (arg == "offline" && !offline)
                offline = true;
            else if (!sized && size.Length == 2 && int.TryParse(size[0], out int width) && int.TryParse(size[1], out int height) && width > 0 && height > 0)
            {
                Screen.width = width;
                Screen.height = height;
                sized = true;
            }
            else
            {
                Console.Error.WriteLine("the arguments, each optional and in either order, are the screen size, WIDTHxHEIGHT in pixels, e.g. 1440x1920, and offline, to start with no connection");
                return 2;
            }
        }
        Runner runner = new Runner();
        if (offline)
            Application.internetReachability = NetworkReachability.NotReachable;
        Console.WriteLine("A ninja between two walls; " + Commands);
        // Nothing is drawn before the first frame has started every script.
        Engine.Step();
        Console.WriteLine(runner.State());
        string line;
        while (!runner.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
                Console.WriteLine(runner.Do(line));
        }
        if (!runner.quit)
            Engine.Quit();
        return 0;
    }
}
