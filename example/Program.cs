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
    const string Commands = "commands: wait S, tap, space, a button's name, ad finish, ad skip, net off, net on, quit";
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

    static IEnumerable<Transform> Descendants(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }

    static void Main()
    {
        Runner runner = new Runner();
        Console.WriteLine("A ninja between two walls; " + Commands);
        Console.WriteLine(runner.State());
        string line;
        while (!runner.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
                Console.WriteLine(runner.Do(line));
        }
        if (!runner.quit)
            Engine.Quit();
    }
}
