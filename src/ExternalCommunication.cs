/*
 * Two ways to exchange text lines with an experience manager. The base Communication reads from
 * and writes to ConsoleExperienceManager.Console within the process. ExternalCommunication instead
 * launches a script as a child process, through cmd.exe on Windows or sh on macOS. It queues the
 * script's standard output lines, logs its standard error to the Unity console, and writes
 * messages to its standard input. Read polls the queue without blocking and returns null when it
 * is empty. Close kills the process if it is still running and disposes it.
 */
using System.Diagnostics;
using System;
using System.Collections;
using UnityEngine;
using Camelot.Api;
using System.IO;

internal abstract class Communication
{
    internal Communication(string argument)
    {
    }

    internal virtual string Read()
    {
        return ConsoleExperienceManager.Console.Dequeue();
    }

    internal virtual void Write(string message)
    {
        ConsoleExperienceManager.Console.message = message;
    }

    internal virtual void Close() { }
}

internal class ExternalCommunication : Communication
{
    private Process subProcess;
    /// <summary>
    /// Synchronized because output callbacks arrive on a background reader thread, while Read can
    /// be called from another thread.
    /// </summary>
    private Queue inputQueue = Queue.Synchronized(new Queue());

    internal ExternalCommunication(string argument, string arguments = "", string executionId = "0") : base(argument)
    {
        string scriptPath = null;
        this.subProcess = new Process();

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {

            // Uses the given path if it names an existing file; otherwise it uses a default script
            // name relative to the working directory.
            scriptPath = File.Exists(argument) ? Path.GetFullPath(argument) : "StartExperienceManager.bat";

            this.subProcess.StartInfo.FileName = "cmd.exe";
            this.subProcess.StartInfo.Arguments += $" /c \"{scriptPath}\"";

        }

        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // On macOS the fallback script is looked up under Application.dataPath instead.
            scriptPath = (File.Exists(argument) ? Path.GetFullPath(argument) : Application.dataPath + "/StartExperienceManager.sh");

            this.subProcess.StartInfo.FileName = "sh";
            this.subProcess.StartInfo.Arguments = $"\"{scriptPath}\"";

        }
        else
        {
            throw new Exception("This operating system is not supported");
        }

        this.subProcess.StartInfo.CreateNoWindow = false;
        // Redirecting the standard streams requires UseShellExecute to be false.
        this.subProcess.StartInfo.UseShellExecute = false;
        this.subProcess.StartInfo.RedirectStandardInput = true;
        this.subProcess.StartInfo.RedirectStandardOutput = true;
        this.subProcess.StartInfo.RedirectStandardError = true;
        this.subProcess.EnableRaisingEvents = true;

        this.subProcess.OutputDataReceived += OnOutputDataReceived;
        this.subProcess.ErrorDataReceived += OnOutputErrorReceived;
        this.subProcess.Exited += OnExited;
        this.subProcess.Start();
        // Both streams are read asynchronously, so error lines reach OnOutputErrorReceived.
        this.subProcess.BeginOutputReadLine();
        this.subProcess.BeginErrorReadLine();
    }

    void OnOutputDataReceived(object sender, DataReceivedEventArgs e)
    {
        if (e.Data != null)
            this.inputQueue.Enqueue(e.Data);
    }

    void OnOutputErrorReceived(object sender, DataReceivedEventArgs e)
    {
        if (e.Data != null)
        {
            UnityEngine.Debug.LogError(e.Data);
        }
    }

    void OnExited(object sender, EventArgs e)
    {
        this.subProcess.OutputDataReceived -= OnOutputDataReceived;
        this.subProcess.Exited -= OnExited;
        InGameConsole.WriteLine("ConsoleCommunication has exited.");

    }

    internal override void Close()
    {
        // Kill is only attempted while the process is still running; Dispose runs in either case.
        if (this.subProcess != null && !this.subProcess.HasExited)
            this.subProcess.Kill();
        this.subProcess?.Dispose();
    }

    internal override string Read()
    {
        if (this.inputQueue.Count > 0)
        {
            return this.inputQueue.Dequeue() as string;
        }
        else
            return null;
    }

    internal override void Write(string message)
    {
        // Any exception from writing to the child's input is swallowed, so Write never throws to
        // its caller.
        try
        {
            this.subProcess.StandardInput.WriteLine(message);
        }
        catch { }
    }
}
