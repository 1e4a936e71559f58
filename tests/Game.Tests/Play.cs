// Test helper: a fresh start of the game in this process, frames stepped without real-time waits.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static readonly Runner runner = new Runner(realTime: false);
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");

    /// <summary>As a new start of the program: no objects, no saved prefs, every static field as
    /// first loaded; then the scene is loaded.</summary>
    public static void Fresh(string scene, Action<string> prefsFile = null)
    {
        Engine.Reset();
        foreach (var assembly in new[] { typeof(Player).Assembly, typeof(Engine).Assembly })
            foreach (var type in assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition || type == typeof(Engine)) continue;
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                type.TypeInitializer?.Invoke(null, null);
            }
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        File.Delete(prefs);
        prefsFile?.Invoke(prefs);
        PlayerPrefs.Reload();
        runner.Start(scene);
    }

    /// <summary>Runs a host command: click, down, up, mouse, key escape, wait (stepped at once).</summary>
    public static void Do(params string[] commands) { foreach (var c in commands) runner.Execute(c); }
    public static void Wait(float seconds) => runner.Frames((int)Math.Round(seconds * 60));
    public static string Screen => Runner.Show();
    public static GameObject Find(string name) => Runner.Find(name);
}
