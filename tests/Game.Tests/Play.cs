using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game in the host example with its own data folder, and restarts it on the same data.</summary>
public static class Play
{
    /// <summary>A fresh install: new data folder, engine reset, boot scene loaded.</summary>
    public static void Start()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        Restart();
    }

    static List<(FieldInfo, object)> initial;
    static object Copy(object value) { return value is Array array ? array.Clone() : value; }

    /// <summary>The app is closed and opened again on the same data: the game's statics start over as in a new process.</summary>
    public static void Restart()
    {
        Engine.Reset();
        PlayerPrefs.Reload();
        if (initial == null)
            initial = (from type in typeof(GameSave).Assembly.GetTypes() where !type.ContainsGenericParameters
                       from field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                       where !field.IsLiteral && !field.IsInitOnly select (field, Copy(field.GetValue(null)))).ToList();
        foreach (var (field, value) in initial) field.SetValue(null, Copy(value));
        Scenes.Register();
        Engine.Boot();
    }

    /// <summary>Runs host commands, one per line.</summary>
    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Host.Run(c);
    }

    /// <summary>What the game prints to standard output while run runs.</summary>
    public static string Output(Action run)
    {
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(stdout); }
        return log.ToString();
    }

    /// <summary>The active object at a hierarchy path; fails when missing.</summary>
    public static GameObject At(string path)
    {
        var go = Host.Find(path);
        Assert.True(go != null, "no active object at " + path);
        return go;
    }
}
