namespace Camelot.Api
{
    /// <summary>
    /// Event hub for the game's messages: every upload reaches every listener, whatever its flags.
    /// </summary>
    public static class Messenger
    {
        /// <summary>
        /// Called with the message, whether it is for the experience manager and whether it is logged.
        /// </summary>
        public static event System.Action<string, bool, bool> Listen;

        public static void Upload(string message, bool send, bool log)
        {
            Listen?.Invoke(message, send, log);
        }
    }
}
