using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the features rest on, where a feature's own test takes one path only.
/// </summary>
public class RuleTests : GameTest
{
    // Below gameSpeedChange2AbovePTS the speed rises every gameSpeedChangesEveryPts points up to
    // the maximum, where it is capped; from there the second increase comes every
    // gameSpeedChangesEveryPts2 points, counted from the points that the first phase takes.
    [Fact]
    public void SpeedRisesToTheCappedMaximumThenBySecondIncreasesPastIt()
    {
        Game.gameMaxSpeedDefault = 6.5f;
        StartPlaying();
        FieldInfo score = typeof(PlayerController).GetField("score", BindingFlags.Instance | BindingFlags.NonPublic);
        float[] speeds = new[] { 4, 5, 10, 15, 20, 30, 33, 34, 43 }.Select(points =>
        {
            score.SetValue(Player, points);
            Game.ChangeSpeed();
            return Player.jumpSpeed / 11 * 7;
        }).ToArray();
        Assert.Equal(new[] { 4, 5, 6, 6.5f, 6.5f, 6.5f, 7, 7, 7.5f }, speeds, new Near());
    }

    // An unturned graphic resets a turned one, and a static graphic's animator stays off when the
    // game comes back from a continue.
    [Fact]
    public void AStaticUnturnedGraphicStaysUprightAndStillThroughAContinue()
    {
        StartPlaying();
        PlayUntil(() => Obstacles.Length > 0);
        GameObject obstacle = Obstacles[0];
        obstacle.GetComponent<ObstacleController>().SetObstacleGraphic(0, true, false);
        obstacle.GetComponent<ObstacleController>().SetObstacleGraphic(3, true, false);
        FieldInfo state = typeof(GameController).GetField("gameState", BindingFlags.Instance | BindingFlags.NonPublic);
        state.SetValue(Game, GAME_STATE.CONTINUE);
        Do("wait 0.02");
        state.SetValue(Game, GAME_STATE.GAME);
        Do("wait 0.02");
        Assert.Equal(0, obstacle.transform.rotation.eulerAngles.z);
        Assert.False(obstacle.transform.GetChild(0).GetComponent<Animator>().enabled);
    }

    [Fact]
    public void WithoutAdsEveryGameOnlyEachNthGameGetsAnInterstitial()
    {
        runner.scene.ads.GetComponent<adsController>().showAdsEveryGame = false;
        StartPlaying();
        Die();
        Do("wait 6");
        Assert.DoesNotContain("ad on screen", output.ToString());
        Do("replayBtn", "tap");
        Die();
        Do("wait 2.2");
        Assert.Contains("ad on screen: AppLovin interstitial", output.ToString());
    }
}
