using System.Collections.Concurrent;

namespace ConsoleExperienceManager
{
    /// <summary>
    /// The in-process channel between the game and an experience manager on its own thread: one
    /// queue of lines for the game, one of lines for the experience manager. Safe across threads.
    /// </summary>
    public static class Console
    {
        private static ConcurrentQueue<string> toGame = new ConcurrentQueue<string>();
        private static BlockingCollection<string> toExperienceManager = new BlockingCollection<string>();

        /// <summary>
        /// Sends a line to the game.
        /// </summary>
        public static void WriteLine(string line)
        {
            toGame.Enqueue(line);
        }

        /// <summary>
        /// The game's read: the next line for the game, or null when there is none.
        /// </summary>
        public static string Dequeue()
        {
            string line;
            return toGame.TryDequeue(out line) ? line : null;
        }

        /// <summary>
        /// The game's write: queued for ReadLine, so no line is lost.
        /// </summary>
        public static string message
        {
            set { toExperienceManager.Add(value); }
        }

        /// <summary>
        /// Waits for the game's next line.
        /// </summary>
        public static string ReadLine()
        {
            return toExperienceManager.Take();
        }
    }
}
