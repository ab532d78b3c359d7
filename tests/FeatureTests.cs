using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each feature of the game, from the start with typed commands.
/// </summary>
public class FeatureTests : GameTest
{
    const string Menu = "[MENU] menuText \"NINJA\" | playBtn \"PLAY\" | rateBtn | rateText \"RATE\" | showLeadBtn";

    // A narrow screen fits the sprite's width, a wide one its height.
    [Theory]
    [InlineData(1080, 2340, 5.85f)]
    [InlineData(1440, 1920, 4.8f)]
    public void LogoThenMenuWithBackgroundTilesAndACameraFittedToTheScreen(int width, int height, float size)
    {
        Screen.width = width;
        Screen.height = height;
        runner = new Runner();

        Assert.Equal("[LOGO] logo", Do("wait 1.9"));
        Assert.Equal(Menu, Do("wait 0.2"));
        Assert.Equal(size, runner.scene.cam.GetComponent<Camera>().orthographicSize, 2);
        float[] tiles = GameObject.FindGameObjectsWithTag("bg").Select(b => b.transform.position.y).OrderBy(y => y).ToArray();
        Assert.Equal(new[] { -2.8f, 1.2f, 5.2f, 9.2f }, tiles, new Near());
    }

    [Theory]
    [InlineData("tap")]
    [InlineData("space")]
    public void PlayGivesTheTutorialAndATapOrSpaceStartsTheGameWithAJump(string command)
    {
        Do("wait 2.1");
        Assert.Equal("[TUTORIAL] instructions", Do("playBtn"));
        float x = runner.scene.player.transform.position.x;
        Assert.Equal(1.9f, Math.Abs(x), 3);
        Assert.Equal(-2.5f, GameObject.Find("ground").transform.position.y + 1, 3);
        Assert.Equal(new[] { -2.45f, 2.45f }, GameObject.FindGameObjectsWithTag("solidWall").Select(w => w.transform.position.x).Distinct().OrderBy(v => v));

        Assert.Equal("[GAME] scoreText \"0\"", Do(command));
        Assert.Matches(@"sound: player AudioSource\[[123]\] play", output.ToString());
        Do("wait 0.1");
        Assert.True(Math.Abs(runner.scene.player.transform.position.x) < 1.9f);
    }

    [Fact]
    public void EachTapJumpsToTheOtherWallOnceAndLandingsScoreAfterTheFirstObstacle()
    {
        StartPlaying();
        float from = runner.scene.player.transform.position.x;
        Do("wait 0.1", "tap", "wait 0.7");
        Assert.Equal(-from, runner.scene.player.transform.position.x, 3);
        Assert.Single(Regex.Matches(output.ToString(), @"player AudioSource\[[123]\] play"));
        Assert.False(Game.ScoreIsCounting());
        Assert.Equal(0, Player.GetScore());

        PlayTo(1);
        Assert.True(Game.ScoreIsCounting());
        Assert.Equal("[GAME] scoreText \"1\"", runner.State());
    }

    [Fact]
    public void WavesComeAtTheGeneratorOnAlternatingSidesCloserAndChangingGraphicThenLeaveAtTheRemover()
    {
        StartPlaying();
        HashSet<GameObject> seen = new HashSet<GameObject>();
        List<GameObject[]> waves = new List<GameObject[]>();
        List<float> gaps = new List<float>();
        List<float> bottoms = new List<float>();
        float lowest = 0;
        PlayUntil(() =>
        {
            GameObject[] wave = Obstacles.Where(seen.Add).ToArray();
            if (wave.Length > 0)
            {
                if (waves.Count > 0)
                    gaps.Add(4.8f - waves.Last().Max(o => o.transform.position.y + 0.5f));
                waves.Add(wave);
                bottoms.Add(wave.Min(o => o.transform.position.y));
            }
            lowest = Math.Min(lowest, Obstacles.Select(o => o.transform.position.y).DefaultIfEmpty(0).Min());
            return waves.Count > 14;
        });

        for (int i = 0; i < waves.Count; i++)
        {
            Assert.Equal(5.3f, bottoms[i], 3);
            Assert.Single(waves[i].Select(o => Math.Sign(o.transform.position.x)).Distinct());
            Assert.StartsWith("obstGraphic" + (i / 5 + 1), waves[i][0].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            if (i > 0)
                Assert.NotEqual(Math.Sign(waves[i][0].transform.position.x), Math.Sign(waves[i - 1][0].transform.position.x));
        }
        // Each gap is the padding plus at most two frames of fall.
        Assert.All(gaps.Take(3), g => Assert.InRange(g, 5, 5.3f));
        Assert.True(gaps[4] > gaps[8] && gaps[8] > gaps[12], string.Join(" ", gaps));
        Assert.True(lowest > -5.81f);
        Assert.True(seen.Count(o => !Engine.Scene().Contains(o)) > 10);
    }

    [Fact]
    public void ScoresRaiseTheSpeedOfObstaclesWallsBackgroundJumpAndObstaclesPerWave()
    {
        StartPlaying();
        PlayTo(5);
        Assert.All(GameObject.FindGameObjectsWithTag("solidWall"), w => Assert.Equal(5, w.GetComponent<BGScript>().speed));
        Assert.All(GameObject.FindGameObjectsWithTag("bg"), b => Assert.Equal(2.5f, b.GetComponent<BGScript>().speed));
        Assert.Equal(5.0f / 7 * 11, Player.jumpSpeed, 3);
        GameObject obstacle = Obstacles.OrderBy(o => o.transform.position.y).First();
        float y = obstacle.transform.position.y;
        Do("wait 0.02");
        Assert.Equal(0.1f, y - obstacle.transform.position.y, 3);

        HashSet<GameObject> before = Obstacles.ToHashSet();
        PlayUntil(() => Obstacles.Any(o => !before.Contains(o)));
        Assert.InRange(Obstacles.Count(o => !before.Contains(o)), 2, 3);
    }

    [Fact]
    public void BackgroundAndWallSpritesLoopWhileTheGameRunsAndTheGroundMovesAway()
    {
        Do("wait 2.1");
        GameObject[] tiles = GameObject.FindGameObjectsWithTag("bg");
        float[] start = tiles.Select(t => t.transform.position.y).ToArray();
        Do("wait 1");
        Assert.Equal(start, tiles.Select(t => t.transform.position.y));

        Do("playBtn");
        GameObject[] walls = GameObject.FindGameObjectsWithTag("solidWall");
        float[] wallStart = walls.Select(t => t.transform.position.y).ToArray();
        Do("wait 1");
        Assert.Equal(start.Select(y => y - 2), tiles.Select(t => t.transform.position.y), new Near());
        Do("wait 1.6");
        // 2.6 s at 2 a second is 5.2, less one tile of 4; walls: 10.4 at 4, less five tiles of 2.
        Assert.Equal(start.Select(y => y - 1.2f), tiles.Select(t => t.transform.position.y), new Near());
        Assert.Equal(wallStart.Select(y => y - 0.4f), walls.Select(t => t.transform.position.y), new Near());

        float ground = GameObject.Find("ground").transform.position.y;
        Assert.True(ground < -5.8f);
        Do("wait 0.5");
        Assert.Equal(ground, GameObject.Find("ground").transform.position.y);
    }

    [Fact]
    public void DeathSavesTheHighscoreAndOffersAContinueThatCountsDownToGameOver()
    {
        StartPlaying();
        PlayTo(1);
        Die();
        int score = Player.GetScore();
        Assert.Equal(score, PlayerPrefs.GetInt("highscore", 0));
        Assert.Equal("[CONTINUE] scoreText \"" + score + "\" | whiteScreen", runner.State());
        Assert.Equal("[CONTINUE] scoreText \"" + score + "\" | continueScreen | continueText \"4\" | whiteScreen", Do("wait 1.1"));
        Do("wait 4.8");
        Assert.Equal(GAME_STATE.CONTINUE, State);
        Do("wait 0.3");
        Assert.Equal("[GAME_OVER] scoreText \"" + score + "\" | highScoreText \"HIGHSCORE: " + score + "\" (red) | gameOverText \"GAME OVER\" | replayBtn \"TAP TO REPLAY\" | shareBtn | addScoreToLeadBtn | whiteScreen", Do("wait 0.1"));
        Assert.True(File.Exists(Application.persistentDataPath + "/temp.png"));
    }

    [Fact]
    public void DeathBelowThePartOfTheHighscoreGoesStraightToGameOver()
    {
        PlayerPrefs.SetInt("highscore", 100);
        StartPlaying();
        PlayTo(1);
        Die();
        Assert.Equal(GAME_STATE.GAME_OVER, State);
        Assert.Equal(100, PlayerPrefs.GetInt("highscore", 0));
        Assert.Contains("highScoreText \"HIGHSCORE: 100\" | gameOverText", Do("wait 1.1"));
    }

    [Fact]
    public void AWatchedVideoRevivesWithTheSameScoreAndTheNextDeathOffersNoContinue()
    {
        DieWithContinue();
        int score = Player.GetScore();
        GameObject[] before = Obstacles;
        Do("continueScreen");
        Assert.Contains("ad on screen: Unity Ads rewardedVideo", output.ToString());
        Assert.EndsWith("continueMsgScreen | continueMsgText \"You are resurrected!\" | whiteScreen", Do("ad finish"));
        Assert.Equal("[GAME] scoreText \"" + score + "\"", Do("continueMsgScreen"));
        Do("wait 0.02");
        Assert.DoesNotContain(before, Engine.Scene().Contains);
        Die();
        Assert.Equal(GAME_STATE.GAME_OVER, State);
    }

    [Fact]
    public void ASkippedVideoEndsTheGame()
    {
        DieWithContinue();
        Do("continueScreen");
        Assert.EndsWith("continueMsgText \"Video aborted\" | whiteScreen", Do("ad skip"));
        Assert.Equal(GAME_STATE.CONTINUE, State);
        Do("continueMsgScreen");
        Assert.Equal(GAME_STATE.GAME_OVER, State);
        Assert.Contains("gameOverText", Do("wait 0.1"));
    }

    [Fact]
    public void WithNoAdTheMessageGoesBackToTheCountdown()
    {
        Do("net off");
        DieWithContinue();
        Assert.EndsWith("continueMsgText \"Not available. No internet connection?\" | whiteScreen", Do("continueScreen"));
        Assert.DoesNotContain("continueText", Do("wait 1"));
        Assert.Contains("continueScreen | continueText", Do("continueMsgScreen"));
        Assert.Equal(GAME_STATE.CONTINUE, State);
        Do("wait 5");
        Assert.Equal(GAME_STATE.GAME_OVER, State);
    }

    [Fact]
    public void WhenUnityAdsHasNoneLoadedTheRevivingVideoComesFromAppLovinAndPausesTheGame()
    {
        DieWithContinue();
        Do("continueScreen", "ad skip", "continueMsgScreen", "wait 1.1", "replayBtn", "tap");
        PlayerPrefs.SetInt("highscore", 1);
        PlayTo(1);
        Die();
        Do("wait 1.1", "continueScreen");
        Assert.Contains("ad on screen: AppLovin rewarded video", output.ToString());
        Assert.Equal(0, Time.timeScale);
        Assert.EndsWith("continueMsgText \"You are resurrected!\" | whiteScreen", Do("ad finish"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void InterstitialsFollowTheGameCountAndCooldownOneAGameAndPauseTheGame()
    {
        StartPlaying();
        Die();
        // The cooldown counts from the game over screen, a second after the death.
        Do("wait 1.1", "wait 2.8");
        Assert.DoesNotContain("ad on screen", output.ToString());
        Do("wait 0.3");
        Assert.Contains("ad on screen: AppLovin interstitial", output.ToString());
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Do("ad finish");
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.True(AppLovin.HasPreloadedInterstitial());
        Do("wait 5");
        Assert.Single(Regex.Matches(output.ToString(), "ad on screen"));

        Do("replayBtn", "tap");
        Die();
        Do("wait 1.1", "wait 0.8");
        Assert.Single(Regex.Matches(output.ToString(), "ad on screen"));
        Do("wait 0.2");
        Assert.Equal(2, Regex.Matches(output.ToString(), "ad on screen").Count);
    }

    [Fact]
    public void ReplayStartsAFreshGameAndTheHighscoreStaysAfterARestart()
    {
        DieWithContinue();
        int score = Player.GetScore();
        GameObject[] before = Obstacles;
        Do("wait 5.2");
        Assert.Equal("[TUTORIAL] instructions", Do("replayBtn"));
        Do("tap", "wait 0.02");
        Assert.DoesNotContain(before, Engine.Scene().Contains);

        runner = new Runner();
        StartPlaying();
        Die();
        Assert.Contains("HIGHSCORE: " + score + "\"", Do("wait 1.1"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Do("wait 2.1", "rateBtn");
        Assert.Contains("open URL: market://details?id=", output.ToString());
    }

    [Fact]
    public void ShareSendsTheScoreWithTheScreenshotOrTextAloneWithoutIt()
    {
        StartPlaying();
        Die();
        Do("wait 1.1", "shareBtn");
        string path = Application.persistentDataPath + "/temp.png";
        Assert.Contains("share chooser \"Share your score via\": android.intent.action.SEND, type image/*", output.ToString());
        Assert.Contains("android.intent.extra.STREAM: file://" + path, output.ToString());
        Assert.Contains("android.intent.extra.TEXT: WOW! My score in", output.ToString());
        Assert.Contains(" is 0! Can you beat me?", output.ToString());

        File.Delete(path);
        output.GetStringBuilder().Clear();
        Do("shareBtn");
        Assert.Contains("android.intent.action.SEND, type text/*", output.ToString());
        Assert.DoesNotContain("STREAM", output.ToString());
    }

    [Fact]
    public void LeaderboardSignsInReportsEachDeathShowsAndSignsOutOnQuit()
    {
        Do("wait 2.1", "showLeadBtn");
        Assert.Contains("Play Games: signed in", output.ToString());
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: no scores", output.ToString());
        Do("playBtn", "tap");
        Die();
        Assert.Contains("score 0 reported to YOUR_LEADERBOARD_ID", output.ToString());
        Do("wait 1.1", "addScoreToLeadBtn");
        Assert.EndsWith("Leaderboard YOUR_LEADERBOARD_ID: you, 0\n", output.ToString().Replace("\r", ""));
        Game.leaderboard.GetComponent<LeaderboardScript>().OnLogOut();
        Do("addScoreToLeadBtn");
        Assert.EndsWith("signed in\nPlay Games: score 0 reported to YOUR_LEADERBOARD_ID\nLeaderboard YOUR_LEADERBOARD_ID: you, 0\n", output.ToString().Replace("\r", ""));
        Do("quit");
        Assert.EndsWith("Play Games: signed out\n", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void NotSignedInTheButtonTriesToSignInAndReportsNothing()
    {
        Do("net off");
        StartPlaying();
        Die();
        Do("wait 1.1", "addScoreToLeadBtn");
        Assert.Equal(2, Regex.Matches(output.ToString(), "sign-in failed").Count);
        Assert.DoesNotContain("reported", output.ToString());
        Assert.DoesNotContain("Leaderboard", output.ToString());
    }

    [Fact]
    public void ClickJumpLandingAndGameOverSoundsPlay()
    {
        StartPlaying();
        Do("wait 0.7");
        Die();
        Do("wait 1.1", "replayBtn");
        string[] sounds = output.ToString().Split('\n').Where(l => l.StartsWith("sound")).Select(l => l.Trim()).ToArray();
        Assert.Equal("sound: canvas AudioSource[0] play", sounds[0]);
        Assert.Matches(@"player AudioSource\[[123]\] play", sounds[1]);
        Assert.Equal("sound: player AudioSource[4] play", sounds[2]);
        Assert.Contains("sound: player AudioSource[0] play", sounds);
        Assert.Equal("sound: canvas AudioSource[1] play", sounds.Last());
    }
}
