using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Camelot.Api
{
    /// <summary>
    /// Turns a command line such as "start WalkTo(Tom, Tavern.Door);" into its action.
    /// </summary>
    public class ActionParser
    {
        private Dictionary<string, Type> actions = new Dictionary<string, Type>();

        /// <summary>
        /// Makes the action known by its class name.
        /// </summary>
        public void Register(Type actionType)
        {
            actions[actionType.Name] = actionType;
        }

        /// <summary>
        /// Reads "start Name(a, b, ...)" up to the first ';'. The arguments are trimmed and lose their
        /// single quotes. Gives null for a "//" line, an empty command, a line without "Name(...)" or
        /// an unknown name. Too few arguments throws ActionArgumentException.
        /// </summary>
        public Actions.Action Parse(string line)
        {
            string command = line.Split(';')[0].Trim();
            if (command.StartsWith("start"))
                command = command.Substring("start".Length).Trim();
            int open = command.IndexOf('(');
            int close = command.LastIndexOf(')');
            if (command.StartsWith("//") || open < 0 || close < open)
                return null;

            Type type;
            if (!actions.TryGetValue(command.Substring(0, open).Trim(), out type))
                return null;

            string inner = command.Substring(open + 1, close - open - 1);
            string[] arguments = inner.Trim().Length == 0 ? new string[0] : inner.Split(',').Select(z => z.Replace("'", "").Trim()).ToArray();

            // Actions without a constructor that takes the arguments are built through their
            // parameterless one; one that has neither throws MissingMethodException.
            if (type.GetConstructor(new[] { typeof(string[]) }) == null)
                return (Actions.Action)Activator.CreateInstance(type);
            return (Actions.Action)Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DoNotWrapExceptions, null, new object[] { arguments }, null);
        }
    }
}
