using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh stand-in host, and records what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    // Tiles that share a marker in the layouts, in the order they can be cleared.
    protected static readonly int[][] seasonsPairs = { new[] { 2, 3 }, new[] { 0, 1 }, new[] { 4, 5 }, new[] { 6, 7 } };
    protected static readonly int[][] animalsPairs =
        { new[] { 8, 9 }, new[] { 10, 11 }, new[] { 0, 3 }, new[] { 1, 2 }, new[] { 4, 7 }, new[] { 5, 6 } };

    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(printed);
        Host.Reset();
        Player.Start();
    }

    public void Dispose() => Console.SetOut(console);

    protected string Output => printed.ToString();

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Player.Run(command);
    }

    protected static void Clear(int[][] pairs, string pause = "wait 0.5")
    {
        foreach (var pair in pairs)
            Run("tap " + pair[0], "tap " + pair[1], pause);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Find<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Find(name).GetComponent<GUIText>()?.text ?? Find<TextMesh>(name).text;
    protected static MahjongTileBox[] Boxes() => UnityEngine.Object.FindObjectsOfType<MahjongTileBox>();
    protected static Renderer Part(int tile, string name) =>
        Find(tile.ToString()).transform.Cast<Transform>().First(t => t.name == name).GetComponent<Renderer>();
    protected static string Face(int tile) => Part(tile, "tileFace").material.GetTexture("_DecalTex").name;
    protected static bool Selected(int tile) => Part(tile, "_selectionPlane").enabled;
    protected static bool Thrown(int tile) => Find(tile.ToString()).GetComponent<Rigidbody>();
}
