/*
 * Static gameplay logger that appends timestamped lines to GameplayLogs/{day}({Id}).log. The day
 * part is fixed once, when the static field is first initialized; Id changes the file name when
 * set before writing. WriteStartGame creates the folder and writes a separator line. WriteLine
 * assumes the folder already exists.
 */
using System;
using System.IO;

public class Log
{
    public static string Id = "0";

    private static string filename = DateTime.Now.ToString("yyyy-MM-dd");
    public static string path { get { return string.Format("GameplayLogs/{0}({1}).log", filename, Id); } }
    public static void WriteStartGame()
    {
        if (!Directory.Exists("GameplayLogs"))
        {
            Directory.CreateDirectory("GameplayLogs");
        }

        File.AppendAllText(path,
            "\\\\----------------------------------------------------------------\r\n"
            );

        WriteLine("START GAME");
    }

    public static void WriteEndGame()
    {
        WriteLine("END GAME");
    }

    public static void WriteLine(string contents)
    {
        string now = DateTime.Now.ToString("HH:mm:ss.fffff yyyy-MM-dd");
        File.AppendAllText(path, now + "\t" + contents + "\r\n");
    }



}
