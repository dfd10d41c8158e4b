/*
 * Plays the game from text commands and prints what a player would see. Start sets the screen,
 * registers the scenes, loads the menu and steps two frames, so the menu is built and its scripts
 * have started before the first command. Run splits a line into words and numbers and turns it
 * into taps, clicks, drags, two-finger gestures, waits or a state dump. Each kind of input is
 * given to the host and followed by Frame calls. Frame steps the host and prints what changed
 * since the last frame: a new scene, a new score text or a newly thrown tile. The static fields
 * hold what was last printed, so each change prints once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: runs frames, turns typed commands into a player's touches and mouse, and prints
/// what the player would see.
/// </summary>
public static class Player
{
    /// <summary>
    /// This is the centre of the 1024 x 768 screen that Start sets; only the two-finger gesture
    /// uses it.
    /// </summary>
    static readonly Vector2 middle = new Vector2(512, 384);
    /// <summary>
    /// This is the first camera seen last frame; a different one means a scene was loaded.
    /// </summary>
    static Camera sceneCamera;
    /// <summary>
    /// This is the score text last printed; null lets the first non-empty text print.
    /// </summary>
    static string score;
    /// <summary>
    /// These are the names of tiles already reported as thrown; two tiles sharing a name are
    /// reported once.
    /// </summary>
    static readonly HashSet<string> thrown = new HashSet<string>();

    /// <summary>Screen 1024 x 768, both scenes registered, the menu loaded and started.</summary>
    public static void Start()
    {
        Screen.SetResolution(1024, 768, false);
        MahjongScenes.Register();
        // Clearing these makes the first Frame report the menu scene.
        sceneCamera = null;
        score = null;
        Application.LoadLevel("mahjongMenu");
        Frame();
        Frame();
    }

    /// <summary>One command: tap NAME, click NAME, drag X1 Y1 X2 Y2, twofinger DX DY SPREAD, wait SECONDS or show.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Any word after the first that is not a number turns the whole list to null. For example,
        // drag 1 2 x 4 falls through to unknown command.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        if (numbers.Any(float.IsNaN))
            numbers = null;
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "tap" when words.Length == 2:
            case "click" when words.Length == 2:
                Press(words[1], words[0] == "click");
                break;
            case "drag" when numbers?.Length == 4:
                Drag(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]));
                break;
            case "twofinger" when numbers?.Length == 3:
                TwoFingers(new Vector2(numbers[0], numbers[1]), numbers[2]);
                break;
            case "wait" when numbers?.Length == 1:
                // The frame count is seconds divided by the frame time, rounded. With a frame time
                // of 0.02, wait 0.5 steps 25 frames; a negative wait steps none.
                for (var i = 0; i < Math.Round(numbers[0] / Time.frameTime); i++)
                    Frame();
                break;
            case "show" when words.Length == 1:
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void Press(string name, bool mouse)
    {
        var target = GameObject.Find(name);
        // The screen point is looked up only for an object that exists.
        var point = target == null ? null : ScreenPoint(target);
        if (target == null)
            Console.WriteLine("no object named " + name);
        else if (point == null)
            Console.WriteLine(name + " is off the screen");
        else if (mouse)
        {
            // The button is down for one frame and up the next, giving TouchManager a press and a
            // release at the same point, which is a tap. A last frame without input follows.
            Host.SetMouse(point.Value, true);
            Frame();
            Host.SetMouse(point.Value, false);
            Frame();
            Frame();
        }
        else
        {
            // The host clears touches after every frame, so Began and Ended each need their own
            // frame.
            Host.SetTouches(Finger(point.Value, TouchPhase.Began));
            Frame();
            Host.SetTouches(Finger(point.Value, TouchPhase.Ended));
            Frame();
            Frame();
        }
    }

    /// <summary>A GUITexture's point is the middle of its rect, another object's is where an enabled camera shows it.</summary>
    static Vector3? ScreenPoint(GameObject target)
    {
        // A GUITexture is pressed at the centre of its screen rect.
        var gui = target.GetComponent<GUITexture>();
        if (gui != null)
        {
            var rect = gui.GetScreenRect();
            return new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0);
        }
        // The first camera that sees the object in front of it (z > 0) and inside the screen wins.
        foreach (var camera in Camera.allCameras)
        {
            var point = camera.WorldToScreenPoint(target.transform.position);
            if (point.z > 0 && point.x >= 0 && point.x < Screen.width && point.y >= 0 && point.y < Screen.height)
                return point;
        }
        return null;
    }

    static void Drag(Vector2 from, Vector2 to)
    {
        // Six pressed positions, i from 0 to 5, move the mouse in five equal steps. A drag from 0
        // 0 to 100 0 passes x 0, 20, 40, 60, 80 and 100. Moving over 10 pixels means TouchManager
        // gives no tap.
        const int steps = 5;
        for (var i = 0; i <= steps; i++)
        {
            Host.SetMouse(from + (to - from) * ((float) i / steps), true);
            Frame();
        }
        Host.SetMouse(to, false);
        Frame();
        Frame();
    }

    /// <summary>Two fingers 200 pixels apart around the middle move by delta and spread apart by spread pixels.</summary>
    static void TwoFingers(Vector2 delta, float spread)
    {
        const int steps = 5;
        // There are seven frames: Began at i 0, Moved for 1 to 5 and Ended at 6. At 6, k is held
        // at 1, so the fingers end where the last move left them.
        for (var i = 0; i <= steps + 1; i++)
        {
            var k = (float) Math.Min(i, steps) / steps;
            var center = middle + delta * k;
            // Each finger starts 100 pixels from the centre and moves out by spread / 2 over the
            // gesture. A spread of 100 ends 300 apart, with DeltaPinch at -20 each moving frame.
            var half = new Vector2(100 + spread / 2 * k, 0);
            var phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
            Host.SetTouches(Finger(center - half, phase), Finger(center + half, phase));
            Frame();
        }
        Frame();
    }

    static Touch Finger(Vector2 position, TouchPhase phase) => new Touch { position = position, phase = phase };

    /// <summary>Steps one frame, then prints a new scene, a new score and tiles newly thrown.</summary>
    public static void Frame()
    {
        Host.Frame();
        // A scene's first camera is new each time a scene loads.
        var camera = UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault();
        // A new scene starts with no score and no thrown tiles, so its own are printed afresh.
        if (camera != sceneCamera)
        {
            sceneCamera = camera;
            score = null;
            thrown.Clear();
            Console.WriteLine("scene " + Application.loadedLevelName);
        }
        var scoreText = GameObject.Find("scoreText")?.GetComponent<GUIText>();
        // Empty text is skipped, and each new score is stored as it prints.
        if (scoreText != null && scoreText.text != score && scoreText.text != "")
            Console.WriteLine("score " + (score = scoreText.text));
        foreach (var box in UnityEngine.Object.FindObjectsOfType<MahjongTileBox>())
            if (box.GetComponent<Rigidbody>() && thrown.Add(box.name))
                Console.WriteLine("tile " + box.name + " thrown");
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (var camera in Camera.allCameras)
            Console.WriteLine($"camera {camera.name} at {camera.transform.position} rotation {camera.transform.rotation.eulerAngles} field of view {camera.fieldOfView:F1}");
        foreach (var text in UnityEngine.Object.FindObjectsOfType<GUIText>())
            Console.WriteLine($"text {text.name}: {text.text}");
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            Console.WriteLine($"text {text.name}: {text.text}");
        foreach (var play in UnityEngine.Object.FindObjectsOfType<playManagerScripts>())
            Console.WriteLine("stars " + string.Join(", ", new[] { play.star1, play.star2, play.star3 }.Select(s => s.name + (s.active ? " on" : " off"))));
        foreach (var menu in UnityEngine.Object.FindObjectsOfType<SwipeMenu01>())
            Console.WriteLine($"swipe value {menu.swipeControl.currentValue.x:F0}, panel at {menu.transform.position}");
        foreach (var box in UnityEngine.Object.FindObjectsOfType<MahjongTileBox>())
        {
            var parts = box.transform.Cast<Transform>().ToList();
            // This needs a child named tileFace, which every copy of the tile template has. A
            // missing decal texture prints an empty face.
            var face = parts.First(p => p.name == "tileFace").GetComponent<Renderer>().material.GetTexture("_DecalTex");
            var selected = parts.First(p => p.name == "_selectionPlane").GetComponent<Renderer>().enabled;
            Console.WriteLine($"tile {box.name} at {box.transform.position} face {face?.name} selection {(selected ? "shown" : "hidden")}" + (box.GetComponent<Rigidbody>() ? " thrown" : ""));
        }
    }
}
