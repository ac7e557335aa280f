using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityStandIn;

/// <summary>A fresh player for each test: the stand-in reset, the game's statics back to their first values, saves in a new temporary home.</summary>
static class Play
{
    // Each static field with its first value, a copy of the items where it holds an array, and whether it held an empty collection.
    static readonly List<(FieldInfo field, object value, Array items, bool empty)> statics = typeof(GameDatas).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => { object v = f.GetValue(null); return (f, v, (v as Array)?.Clone() as Array, v is ICollection c && !(v is Array) && c.Count == 0); })
        .ToList();

    public static string Home { get; private set; }

    /// <summary>home: keep the saves of an earlier start.</summary>
    public static void Reset(string home = null)
    {
        Engine.Reset();
        foreach (var (field, value, items, empty) in statics)
        {
            field.SetValue(null, value);
            if (items != null) { Array.Copy(items, (Array)value, items.Length); }
            if (empty) { value.GetType().GetMethod("Clear").Invoke(value, null); }
        }
        Home = home ?? Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(Home, "Documents"));
        Environment.SetEnvironmentVariable("HOME", Home);
    }

    /// <summary>The first scene, as the host makes it, and one frame so the flow starts.</summary>
    public static void Boot()
    {
        Reset();
        Program.Boot();
        Engine.Step();
    }

    public static string SaveDir { get { return Path.Combine(Home, "Documents", Engine.CompanyName, Engine.ProductName, "SaveDatas"); } }
}
