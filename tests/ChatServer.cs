using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

/// <summary>
/// Runs the stand-in chat server from stubs/TwitchChat for the tests, pinging each client every 3
/// seconds, and keeps the lines it prints.
/// </summary>
public sealed class ChatServer : IDisposable
{
    Process process;
    readonly List<string> printed = new List<string>();

    public ChatServer()
    {
        Start();
    }

    public void Start()
    {
        process = Process.Start(new ProcessStartInfo("dotnet", "TwitchChat.dll 3")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardOutput = true
        });
        var output = process.StandardOutput;
        new Thread(() =>
        {
            string line;
            while ((line = output.ReadLine()) != null)
            {
                lock (printed)
                {
                    printed.Add(line);
                }
            }
        }) { IsBackground = true }.Start();
        SpinWait.SpinUntil(() => Printed("listening"), 30000);
    }

    /// <summary>
    /// Whether the server has printed a line holding the text.
    /// </summary>
    public bool Printed(string text)
    {
        lock (printed)
        {
            return printed.Any(line => line.Contains(text));
        }
    }

    public void Stop()
    {
        process.Kill();
        process.WaitForExit();
        lock (printed)
        {
            printed.Clear();
        }
    }

    public void Dispose()
    {
        Stop();
    }
}
