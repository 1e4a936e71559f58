// The host: starts at scene 0 (or the named one) and reads commands, one a line, from standard
// input while it runs 60 frames a second in real time. End of input quits.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var runner = new Runner(realTime: true);
        runner.Start(args.Length > 0 ? args[0] : null);
        while (!Engine.quit)
        {
            if (lines.TryTake(out var command)) runner.Execute(command);
            else if (lines.IsCompleted) break;
            else runner.Frames(1);
        }
        Engine.Shutdown();
    }
}
