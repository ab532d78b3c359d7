using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, in a data folder of its own, and reads what it
/// prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected Runner runner;
    protected StringWriter output = new StringWriter();
    string data = Path.Combine(Path.GetTempPath(), "ninja-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Application.persistentDataPath = data;
        Screen.width = 1080;
        Screen.height = 1920;
        Console.SetOut(output);
        runner = new Runner();
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        if (Directory.Exists(data))
            Directory.Delete(data, true);
    }

    protected string Do(params string[] commands)
    {
        string shown = null;
        foreach (string command in commands)
            shown = runner.Do(command);
        return shown;
    }

    protected PlayerController Player => runner.scene.player.GetComponent<PlayerController>();
    protected GameController Game => runner.scene.game;
    protected GAME_STATE State => Game.GetGameState();
    protected static GameObject[] Obstacles => GameObject.FindGameObjectsWithTag("obstacle");

    protected void StartPlaying() => Do("wait 2.1", "playBtn", "tap");

    protected void PlayTo(int score) => PlayUntil(() => Player.GetScore() >= score);

    /// <summary>
    /// Plays frame by frame, jumping away from each obstacle that comes down on the player's wall.
    /// </summary>
    protected void PlayUntil(Func<bool> done)
    {
        for (int i = 0; i < 5000 && !done(); i++)
        {
            Vector3 p = runner.scene.player.transform.position;
            bool threat = Obstacles.Any(o => Math.Sign(o.transform.position.x) == Math.Sign(p.x)
                && o.transform.position.y - 0.5f < p.y + 2.0f && o.transform.position.y + 0.5f > p.y - 0.4f);
            runner.Do(threat ? "tap" : "wait 0.02");
        }
        Assert.True(done());
        Assert.Equal(GAME_STATE.GAME, State);
    }

    /// <summary>
    /// Stops jumping until an obstacle hits the player.
    /// </summary>
    protected void Die()
    {
        for (int i = 0; i < 1000 && State == GAME_STATE.GAME; i++)
            runner.Do("wait 0.02");
        Assert.NotEqual(GAME_STATE.GAME, State);
    }

    protected void DieWithContinue()
    {
        StartPlaying();
        PlayTo(1);
        Die();
        Assert.Equal(GAME_STATE.CONTINUE, State);
        Do("wait 1.1");
    }

    protected class Near : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => Math.Abs(a - b) < 0.05f;
        public int GetHashCode(float f) => 0;
    }
}
