/*
 * Checks the rules under the jobs: blocking between neighbours, score that falls with time, replay
 * of the last level, the three-voice limit, the path without configuration, what counts as a tap,
 * and a camera rotator missing a link. Like the job tests it acts through Run commands and reads
 * tiles, texts, PlayerPrefs and Output.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void ATileIsBlockedOnlyBetweenTwoActiveNeighbours()
    {
        // Tile 1 sits between active tiles 0 and 2, so the tap selects nothing and shakes all
        // three: the tapped tile with shakeAnim1, its neighbours with shakeAnim2.
        Run("tap play", "tap seasons", "tap 1");
        Assert.False(Selected(1));
        Assert.Contains("animation 1 shakeAnim1\nanimation 0 shakeAnim2\nanimation 2 shakeAnim2", Output.Replace("\r", ""));

        // One free side is enough.
        Run("tap 0");
        Assert.True(Selected(0));

        // Once its right neighbour is matched, the middle tile is free.
        Run("tap 2", "tap 3", "wait 0.5", "tap 1");
        Assert.True(Selected(1));
    }

    [Fact]
    public void MatchesScoreByTimeAndOnlyAHigherScoreIsSaved()
    {
        // A stored best of 1000 is shown on load and must outlast a lower final score.
        PlayerPrefs.SetInt("seasons", 1000);
        Run("tap play", "tap seasons");
        Assert.Equal("1000", Text("highScoreText"));

        var pauses = new[] { "wait 0", "wait 1.5", "wait 2.5", "wait 3.5" };
        var scores = new[] { "100", "150", "170", "180" };
        // The running score goes 100, 150, 170, 180, so each match gains 100, then 50, 20 and 10
        // as the pause before it grows from 0 to 3.5 seconds.
        for (var i = 0; i < 4; i++)
        {
            Run(pauses[i]);
            Clear(new[] { seasonsPairs[i] }, "wait 0");
            Assert.Equal(scores[i], Text("scoreText"));
        }

        Run("wait 5");
        Assert.Equal("180", Text("yourScore"));
        var play = Find<playManagerScripts>("playManager");
        // A final 180 lights only the first star.
        Assert.True(play.star1.active && !play.star2.active && !play.star3.active);
        Assert.Equal(new[] { "sound star1" }, Regex.Matches(Output, "sound star.").Select(m => m.Value));
        Assert.Equal(1000, PlayerPrefs.GetInt("seasons"));
    }

    [Fact]
    public void ALevelWithoutNextLevelIsPlayedAgainWithItsBest()
    {
        // The animals button lies one swipe step to the right, so the menu is dragged before it is
        // tapped.
        Run("tap play", "wait 0.5", "drag 800 300 300 300", "wait 1", "tap animals");
        Clear(animalsPairs);
        Assert.True(Enumerable.Range(0, 12).All(Thrown));
        Run("wait 12");
        var best = Text("yourScore");
        Assert.Equal(best, PlayerPrefs.GetInt("animals").ToString());

        // Animals has no level after it, so next reloads animals, now showing the best just saved.
        Run("tap next", "wait 0.5");
        Assert.Equal(12, Boxes().Length);
        Assert.StartsWith("_mahjong/animals/", Face(0));
        Assert.Equal(best, Text("highScoreText"));
    }

    [Fact]
    public void AtMostThreeVoicesPlayAtOnce()
    {
        Run("tap play", "tap seasons");
        // All four chmn tiles are tapped, yet only three chmns voices reach Output.
        foreach (var tile in Enumerable.Range(0, 8).Where(t => Face(t).Contains("chmn")))
            Run("tap " + tile);
        Assert.Equal(3, Regex.Matches(Output, "sound _mahjong/seasons/chmns/").Count);
    }

    [Fact]
    public void WithoutTheConfigurationNoLevelIsBuilt()
    {
        // The configuration is renamed away and renamed back in finally, so later tests still find
        // it even when an assertion fails.
        var config = Path.Combine(System.AppContext.BaseDirectory, "Resources", "languageMahjong.xml");
        File.Move(config, config + ".away");
        try
        {
            // A restart without the file leaves the config manager unloaded and no level buttons
            // built.
            Host.Reset();
            Player.Start();
            Assert.False(GameConfigManager.getManager().loaded);
            Assert.Null(Find("seasons"));

            // Loading the game scene directly then logs a configuration error and builds no boxes.
            Application.LoadLevel("mahjongGame");
            Run("wait 0.1");
            Assert.Contains("error: Configuration load error", Output);
            Assert.Empty(Boxes());
        }
        finally
        {
            File.Move(config + ".away", config);
        }
    }

    [Fact]
    public void OnlyATouchThatEndsOnItsObjectIsATap()
    {
        // A touch that begins and ends on a corner point, and a drag from the play button to
        // beside it, must both leave the start menu open without the softWood sound.
        Host.SetTouches(new Touch { position = new Vector2(10, 10), phase = TouchPhase.Began });
        Host.Frame();
        Host.SetTouches(new Touch { position = new Vector2(10, 10), phase = TouchPhase.Ended });
        Host.Frame();
        // Begins on the play button in the middle of the screen, ends beside it.
        Run("drag 512 384 900 384");
        Assert.True(Find<Camera>("startCamera").enabled);
        Assert.DoesNotContain("softWood", Output);
    }

    [Fact]
    public void CameraRotateWithoutTouchManagerOrTargetTurnsItselfOff()
    {
        Run("tap play", "tap seasons");
        // Each added rotator lacks one link, the first its touch manager, the second its target,
        // and within the short wait both turn themselves off and log a warning.
        var withoutTouch = Camera.main.gameObject.AddComponent<CameraRotate>();
        withoutTouch.target = Find("BackgroundPlane").transform;
        var withoutTarget = Camera.main.gameObject.AddComponent<CameraRotate>();
        withoutTarget.touchManager = Find<TouchManager>("mainCamera");
        Run("wait 0.1");
        Assert.False(withoutTouch.enabled || withoutTarget.enabled);
        Assert.Contains("warning: No TouchManager connected.", Output);
        Assert.Contains("warning: No target set.", Output);
    }
}
