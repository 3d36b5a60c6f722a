using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's scene on a data folder of its own (fresh unless given), with what it prints.
/// </summary>
sealed class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string DataPath;

    public Game(string dataPath = null, bool toMainMenu = true)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Contexts.sharedInstance = new Contexts();
        Time.timeScale = 1;
        Host.SetMouse(Vector3.zero, false);
        Console.SetOut(output);
        Scene.Build();
        // The splash comes in for 1 s, stays 1.5 s and goes out for 1 s.
        Run(toMainMenu ? "wait 4" : "wait 0.02");
    }

    public string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines)
            Scene.Run(line);
        return output.ToString().Substring(start);
    }

    public string Show() => Run("show");

    public static GameEntity[] Chunks => Contexts.sharedInstance.game.GetEntities().Where(e => e.hasChunk).ToArray();

    /// <summary>
    /// Drags a chunk by one of its blocks so that its data's [0,0] comes over the cell.
    /// </summary>
    public string Drag(GameEntity chunk, float cellX, float cellY)
    {
        Vector3 block = chunk.view.gameObject.transform.GetChild(0).position;
        float x = cellX + chunk.chunk.data.GetLength(0) / 4f, y = cellY - 3;
        return Run(Point("down", block.x, block.y), Point("move", x, y), Point("up", x, y));
    }

    static string Point(string command, float x, float y) => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", command, x, y);

    public void Dispose()
    {
        Host.Quit();
        Console.SetOut(console);
    }
}
