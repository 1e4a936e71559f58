// Test helper: a fresh start of the game in this process, frames stepped without real-time waits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static readonly Runner runner = new Runner(realTime: false);
    static List<(FieldInfo, object)> statics;
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");

    /// <summary>As a new start of the program: no objects, no saved prefs, every static field as
    /// first loaded (kept from the first call); then the scene, if any, is loaded.</summary>
    public static void Fresh(string scene, Action<string> prefsFile = null)
    {
        Engine.Reset();
        if (statics == null)
        {
            statics = new List<(FieldInfo, object)>();
            foreach (var assembly in new[] { typeof(Player).Assembly, typeof(Engine).Assembly })
                foreach (var type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && t != typeof(Engine)))
                {
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, f.GetValue(null)));
                }
        }
        foreach (var (field, value) in statics) field.SetValue(null, value);
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        File.Delete(prefs);
        prefsFile?.Invoke(prefs);
        PlayerPrefs.Reload();
        if (scene == null) Scenes.Register();
        else runner.Start(scene);
    }

    /// <summary>Runs a host command: click, down, up, mouse, key escape, wait (stepped at once).</summary>
    public static void Do(params string[] commands) { foreach (var c in commands) runner.Execute(c); }
    public static void Wait(float seconds) => runner.Frames((int)Math.Round(seconds * 60));
    public static string Screen => Runner.Show();
    public static GameObject Find(string name) => Runner.Find(name);
}
