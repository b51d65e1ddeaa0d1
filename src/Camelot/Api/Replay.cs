using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Camelot.Api
{
    /// <summary>
    /// Replays a gameplay log: each action the log records as started is issued again, in order and
    /// spaced as the log's timestamps are, counted from the first read.
    /// </summary>
    internal class Replay : Communication
    {
        private Queue<KeyValuePair<double, string>> commands = new Queue<KeyValuePair<double, string>>();
        private float start = -1;

        internal Replay(string path) : base(path)
        {
            DateTime? first = null;
            foreach (string line in File.ReadAllLines(path))
            {
                // A log line is "<time> <date>\t<text>", e.g. "12:00:01.00000 2020-01-01\tstarted Sit(Tom, Chair)".
                string[] parts = line.Split('\t');
                if (parts.Length < 2 || !parts[1].StartsWith("started "))
                    continue;
                DateTime time = DateTime.ParseExact(parts[0], "HH:mm:ss.fffff yyyy-MM-dd", CultureInfo.InvariantCulture);
                first = first ?? time;
                commands.Enqueue(new KeyValuePair<double, string>((time - first.Value).TotalSeconds, "start " + parts[1].Substring("started ".Length)));
            }
        }

        internal override string Read()
        {
            if (start < 0)
                start = Time.time;
            if (commands.Count > 0 && Time.time - start >= commands.Peek().Key)
                return commands.Dequeue().Value;
            return null;
        }
    }
}
