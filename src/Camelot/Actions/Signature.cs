/*
 * Attribute that labels an action class with a display name, a kind, and the types of its
 * arguments in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Camelot.Actions
{
    /// <summary>
    /// Inherited = false: a subclass of a labelled action carries no label unless it declares its
    /// own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class Signature : Attribute 
    {
        public string name { get; set; }
        public List<ArgType> args { get; set; }
        public ActionType type { get; set; }

        public Signature(string name, ActionType type, params ArgType[] args)
        {
            this.args = args.ToList();
            this.type = type;
            this.name = name;
        }

        public enum ArgType {
            /// <summary>
            /// The @ prefix lets the keyword string serve as a member name.
            /// </summary>
            entity, character, item, furniture, portal, place, @string
        };

        public enum ActionType {
            basic, customization, input, UI
        };
    }
}
