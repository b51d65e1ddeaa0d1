using System;

namespace Camelot.Actions
{
    /// <summary>
    /// Exception is thrown when Action is missing arguments
    /// </summary>
    public class ActionArgumentException : ArgumentException
    {
        /// <summary>
        /// The message is inserted after a fixed prefix, so callers pass only the action
        /// description.
        /// </summary>
        public ActionArgumentException(string message)
            : base(string.Format("Not enough action arguments for {0}", message))
        {
        }
    }
}
