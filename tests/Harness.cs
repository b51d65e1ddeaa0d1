using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Camelot.Actions;
using UnityEngine;
using Xunit;

// The engine and the game keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as Program builds it, in this process, on the in-game console channel ("test" mode):
/// commands go in as text, replies come back as text, frames are stepped by the test.
/// </summary>
sealed class Game
{
    static readonly BlockingCollection<string> replies = new BlockingCollection<string>();
    static Thread pump;

    /// <summary>Every line the game wrote to the experience manager, in order.</summary>
    public readonly List<string> Replies = new List<string>();

    public Game()
    {
        // The game's own statics outlive a scene; a fresh game starts without them.
        Clear(typeof(ActionManager), "actions");
        Clear(typeof(Locks), "list");
        Clear(typeof(Lockable), "locked");
        typeof(Camelot.Api.Messenger).GetField("Listen", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Camelot.Controls.Input.Reset();
        Host.Reset();
        Program.BuildScene();
        Host.Step();
        ActionManager.StartCommunication("test", "", "", "tests");
        while (ConsoleExperienceManager.Console.Dequeue() != null) { }
        if (pump == null)
        {
            pump = new Thread(() => { while (true) replies.Add(ConsoleExperienceManager.Console.ReadLine()); }) { IsBackground = true };
            pump.Start();
        }
        Thread.Sleep(10);
        while (replies.TryTake(out _)) { }
    }

    static void Clear(Type type, string field)
    {
        object value = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        value.GetType().GetMethod("Clear").Invoke(value, null);
    }

    /// <summary>Sends a line to the game, as an experience manager would.</summary>
    public void Send(string line) => ConsoleExperienceManager.Console.WriteLine(line);

    /// <summary>Runs frames, collecting the replies.</summary>
    public void Frames(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
            Collect();
        }
    }

    void Collect()
    {
        string line;
        while (replies.TryTake(out line, 2)) Replies.Add(line);
    }

    /// <summary>
    /// Runs frames until a new reply satisfies the condition (true) or the frames run out (false).
    /// </summary>
    public bool Until(Func<string, bool> reply, int frames = 3000)
    {
        int from = Replies.Count;
        for (int i = 0; !Replies.Skip(from).Any(reply); i++)
        {
            if (i == frames) return false;
            Frames();
        }
        return true;
    }

    /// <summary>
    /// Starts the command and runs frames until it ends; gives "succeeded", "failed", or null when it
    /// has not ended within the frames.
    /// </summary>
    public string Run(string command, int frames = 3000)
    {
        int from = Replies.Count;
        Send("start " + command);
        Until(z => End(z, command) != null, frames);
        return Replies.Skip(from).Select(z => End(z, command)).FirstOrDefault(z => z != null);
    }

    static string End(string reply, string command)
    {
        foreach (string status in new[] { "succeeded", "failed" })
            if (reply == status + " " + command) return status;
        return null;
    }

    /// <summary>Runs each command to its end and asserts that it succeeded.</summary>
    public void Ok(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("succeeded " + command, Run(command) + " " + command);
    }

    public static GameObject Find(string name) => GameObject.Find(name);
}

/// <summary>
/// The program itself as a child process, started as the README says (from its built assembly), with
/// its standard input and output.
/// </summary>
sealed class ProgramRun : IDisposable
{
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    /// <summary>Every line the program has shown so far.</summary>
    public readonly List<string> Output = new List<string>();

    /// <summary>The folder the program runs in (its GameplayLogs are there).</summary>
    public readonly string Folder;

    public ProgramRun(string folder, params string[] args) : this(folder, null, args) { }

    public ProgramRun(string folder, IDictionary<string, string> environment, params string[] args)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory("camelot").FullName;
        var info = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.ArgumentList.Add(typeof(Program).Assembly.Location);
        foreach (string arg in args) info.ArgumentList.Add(arg);
        if (environment != null)
            foreach (var pair in environment) info.Environment[pair.Key] = pair.Value;
        process = Process.Start(info);
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    /// <summary>Types a line on the program's standard input.</summary>
    public void Type(string line)
    {
        process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
    }

    /// <summary>Waits until the program shows a line that satisfies the condition.</summary>
    public bool WaitFor(Func<string, bool> line, int seconds = 60)
    {
        var watch = Stopwatch.StartNew();
        string next;
        while (!Output.Any(line))
        {
            if (lines.TryTake(out next, 100)) Output.Add(next);
            else if (watch.Elapsed.TotalSeconds > seconds) return false;
        }
        return true;
    }

    public bool WaitFor(string line, int seconds = 60) => WaitFor(z => z == line, seconds);

    /// <summary>Waits for the program to end by itself.</summary>
    public bool WaitForExit(int seconds = 30) => process.WaitForExit(seconds * 1000);

    public void Dispose()
    {
        if (!process.HasExited) process.Kill(true);
        process.Dispose();
    }
}
