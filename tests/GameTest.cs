using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh launch: the engine reset, the scripts' static state as at start,
/// and the start's resource and scenes registered.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        foreach (Type t in typeof(StateController).Assembly.GetTypes())
        {
            if (t.Name.Contains("<") || t.ContainsGenericParameters) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
            if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
        }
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
