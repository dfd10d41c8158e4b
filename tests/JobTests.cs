/*
 * Drives the mahjong example end to end through text commands such as tap, drag, wait and
 * twofinger, then checks cameras, tile objects, on-screen texts, PlayerPrefs and the lines the
 * game writes to Output. Most tests open a level with "tap play" then "tap seasons" before acting
 * on the board. Tiles are named by their index, and helpers such as Face, Selected and Thrown read
 * a tile's face name and state, while Clear takes lists of tile pairs.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One test a job, played through the example's commands.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void MenuButtonsSwitchBetweenStartAndSwipeMenu()
    {
        var startCamera = Find<Camera>("startCamera");
        var swipeCamera = Find<Camera>("swipeCamera");
        var swipe = Find<SwipeControlXY>("swipePanel");
        // On load only the start camera renders and the swipe panel takes no input.
        Assert.True(startCamera.enabled && !swipeCamera.enabled && !swipe.controlEnabled);

        Run("tap play");
        Assert.True(swipeCamera.enabled && !startCamera.enabled && swipe.controlEnabled);
        // Each played sound shows in Output as "sound <name>", and opening the swipe menu plays
        // softWood.
        Assert.Contains("sound softWood", Output);

        Run("tap back");
        Assert.True(startCamera.enabled && !swipeCamera.enabled && !swipe.controlEnabled);
    }

    [Fact]
    public void DragScrollsTheLevelButtonsOnlyInTheSwipeMenu()
    {
        var swipe = Find<SwipeControlXY>("swipePanel");
        swipe.pxDistBetweenValues.y = 0;
        // Before play is tapped, a 500-pixel leftward drag must leave the panel at value 0 and
        // position 0.
        Run("wait 0.5", "drag 800 300 300 300", "wait 1");
        Assert.Equal(0, swipe.currentValue.x);
        Assert.Equal(0, Find("swipePanel").transform.position.x, 2);

        Run("tap play", "drag 800 300 300 300", "wait 1");
        // In the swipe menu the same drag moves from value 0 to 1 and slides the panel to x = -20,
        // so one step is 20 units.
        Assert.Equal(1, swipe.currentValue.x);
        Assert.Equal(-20, Find("swipePanel").transform.position.x, 1);
        // A click on the left half steps back.
        Run("drag 100 300 100 300");
        Assert.Equal(0, swipe.currentValue.x);
        // Held down, a finger moves nothing along the y axis that is turned off.
        Host.SetMouse(new Vector2(500, 300), true);
        Player.Frame();
        Assert.Equal(0, swipe.smoothValue.y);
    }

    [Fact]
    public void LevelButtonBuildsThatLevelsBoard()
    {
        Run("tap play", "tap seasons");
        Assert.Equal("mahjongGame", Application.loadedLevelName);
        Assert.Equal(8, Boxes().Length);
        // Eight tiles show eight distinct faces: four pairs, each a chmn face numbered 001 to 004
        // and its enen twin.
        Assert.Equal(8, Enumerable.Range(0, 8).Select(Face).Distinct().Count());
        foreach (var pair in seasonsPairs)
        {
            var faces = pair.Select(Face).OrderBy(f => f).ToArray();
            Assert.Matches("^_mahjong/seasons/chmn/00[1-4]$", faces[0]);
            Assert.Equal(faces[0].Replace("chmn", "enen"), faces[1]);
        }
        Assert.All(Enumerable.Range(0, 8), tile => Assert.False(Selected(tile)));
        Assert.Equal("0", Text("scoreText"));
    }

    [Fact]
    public void TapSelectsDeselectsAndMatchesTiles()
    {
        Run("tap play", "tap seasons");
        // Tiles 2 and 3 form a pair, and 5 - target picks the other one: target 2 gives native 3,
        // target 3 gives native 2, so the chmn tile is always tapped first.
        var target = Face(2).Contains("chmn") ? 2 : 3;
        var native = 5 - target;

        Run("tap " + target, "wait 0.3");
        Assert.True(Selected(target));
        // A selected tile is lifted to z = -15, and deselecting drops it back to 0.
        Assert.Equal(-15, Find(target.ToString()).transform.position.z, 1);
        Assert.Contains("sound tap", Output);
        // Besides the tap sound, a chmn face plays its voice from the chmns folder.
        Assert.Contains("sound " + Face(target).Replace("chmn", "chmns"), Output);

        Run("tap " + target, "wait 0.3");
        Assert.False(Selected(target));
        Assert.Equal(0, Find(target.ToString()).transform.position.z, 1);

        // A second tap during the lift scores nothing more.
        Run("tap " + target, "tap " + native, "tap " + native, "wait 1");
        Assert.Equal("100", Text("scoreText"));
        Assert.True(Thrown(target) && Thrown(native));
        // Lifted together, flown at each other, bounced down and away.
        Assert.All(new[] { target, native }, tile => Assert.True(Find(tile.ToString()).transform.position.y < -20));
        // Each box of the pair spawns particles where they met, 15 units toward the camera.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "particles(Clone)" && t.position.z < -40));
    }

    [Fact]
    public void ClearingTheBoardCountsTheScoreLightsTheStarsAndSavesTheBest()
    {
        Run("tap play", "tap seasons");
        // Clearing all four pairs shows the next button, and the 8-second wait spans the
        // end-of-level count.
        Clear(seasonsPairs);
        Assert.True(Find("next").active);
        Run("wait 8");
        // Four matches at 100 each give 400, which lights all three stars with one sound each, in
        // order, and is stored as the seasons best.
        Assert.Equal("400", Text("yourScore"));
        Assert.Equal(new[] { "sound star1", "sound star2", "sound star3" }, Regex.Matches(Output, "sound star.").Select(m => m.Value));
        var play = Find<playManagerScripts>("playManager");
        Assert.True(play.star1.active && play.star2.active && play.star3.active);
        Assert.Equal(400, PlayerPrefs.GetInt("seasons"));
    }

    [Fact]
    public void NextButtonLoadsTheNextLevel()
    {
        Run("tap play", "tap seasons");
        Clear(seasonsPairs);
        Run("wait 8", "tap next", "wait 0.5");
        // After seasons comes animals with 12 tiles and a shown high score of 0.
        Assert.Equal(12, Boxes().Length);
        Assert.StartsWith("_mahjong/animals/", Face(0));
        Assert.Equal("0", Text("highScoreText"));
    }

    [Fact]
    public void MenuButtonLoadsTheMenu()
    {
        Run("tap play", "tap seasons");
        Assert.Equal(100, Find<GUITexture>("menu").pixelInset.width);
        Run("tap menu");
        Assert.Equal("mahjongMenu", Application.loadedLevelName);
        Assert.True(Find<Camera>("startCamera").enabled);
    }

    [Fact]
    public void TwoFingersTurnAndZoomTheGameCamera()
    {
        Run("tap play", "tap seasons");
        var camera = Camera.main;
        // The arguments are horizontal, vertical and pinch amounts; a horizontal swipe keeps
        // turning the camera afterwards, so the yaw grows further over the next second.
        Run("twofinger 200 0 0");
        var yaw = camera.transform.rotation.eulerAngles.y;
        Run("wait 1");
        Assert.InRange(yaw, 10, camera.transform.rotation.eulerAngles.y - 1);

        Run("twofinger 0 3000 0", "wait 1");
        // Pitch is clamped: one large upward push stops at 15 degrees, two large downward pushes
        // at 80.
        Assert.Equal(15, camera.transform.rotation.eulerAngles.x, 1);
        Run("twofinger 0 -3000 0", "twofinger 0 -3000 0", "wait 1");
        Assert.Equal(80, camera.transform.rotation.eulerAngles.x, 1);

        Run("twofinger 0 0 100");
        // A pinch of 100 leaves the field of view strictly between 20 and 30; 300 more clamps it
        // at 20, and eight pinches of -150, 1200 in all, reach the ceiling of 90.
        Assert.InRange(camera.fieldOfView, 20.1f, 29.9f);
        Run("twofinger 0 0 300");
        Assert.Equal(20, camera.fieldOfView);
        for (var i = 0; i < 8; i++)
            Run("twofinger 0 0 -150");
        Assert.Equal(90, camera.fieldOfView);
    }

    [Fact]
    public void WaitForSecRealtimeWaitsRealSecondsWhateverTheTimeScale()
    {
        var done = false;
        // With time scale 0 game time stands still, so only a real-time wait can finish, and its
        // one second ends between the 0.9 and 1.1 second marks.
        Time.timeScale = 0;
        Find<MenuStateManager>("menuStateManager").StartCoroutine(Waiting(() => done = true));
        Run("wait 0.9");
        Assert.False(done);
        Run("wait 0.2");
        Assert.True(done);
    }

    /// <summary>
    /// Coroutine that calls then once a one-second real-time wait is over.
    /// </summary>
    static IEnumerator Waiting(Action then)
    {
        yield return Wait.WaitForSecRealtime(1);
        then();
    }
}
