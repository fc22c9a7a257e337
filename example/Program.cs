using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: loads the scene, runs the player loop at about 60 frames a second and runs each
/// typed command as a click between two frames. The first argument, when given, is the chat
/// server's address.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        using var scene = new Scene(args.Length > 0 ? args[0] : null);
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        while (true)
        {
            PlayerLoop.RunFrame((float)clock.Elapsed.TotalSeconds);
            clock.Restart();
            while (commands.TryTake(out var command))
            {
                if (!scene.Run(command))
                {
                    return;
                }
            }
            Thread.Sleep(16);
        }
    }
}
