using UnityEngine;

namespace Camelot.Api
{
    /// <summary>
    /// Shows an error to the user in the in-game console and in the engine log.
    /// </summary>
    public static class ErrorManager
    {
        public static void Error(string message)
        {
            InGameConsole.WriteLine(message);
            Debug.LogError(message);
        }
    }
}
