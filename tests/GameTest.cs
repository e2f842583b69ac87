using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh launch: the engine reset, the scripts' static state as at start,
/// and the start's resource and scenes registered.
/// </summary>
public abstract class GameTest
{
    static readonly List<KeyValuePair<FieldInfo, object>> launchStatics = new List<KeyValuePair<FieldInfo, object>>();

    static GameTest()
    {
        foreach (Type t in typeof(StateController).Assembly.GetTypes())
        {
            if (t.Name.Contains("<") || t.ContainsGenericParameters) continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) launchStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
        }
    }

    protected GameTest()
    {
        Host.Reset();
        foreach (KeyValuePair<FieldInfo, object> s in launchStatics) s.Key.SetValue(null, s.Value);
        Launch.Register();
    }

    /// <summary>Registers the scene (when a build is given), loads it and runs its first frame.</summary>
    protected static void Load(string name, Action build = null)
    {
        if (build != null) Host.AddScene(name, build);
        Application.LoadLevel(name);
        Host.Frame();
    }

    /// <summary>What the code writes to standard output while the action runs.</summary>
    protected static string Output(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try { action(); }
        finally { Console.SetOut(old); }
        return captured.ToString();
    }
}
