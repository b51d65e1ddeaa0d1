/*
 * Runs a fixed list of actions given when it is built. Its argument strings are the string forms
 * of the non-null actions, while the list keeps the actions exactly as passed, nulls included, and
 * GetActions returns it as is.
 */
using System.Collections.Generic;
using System.Linq;

namespace Camelot.Actions
{
    public class Sequence : MultiAction
    {
        private List<Action> actions;

        public override string Name { get { return "Sequence"; } }
        public override int ArgumentCount { get { return 0; } }

        public Sequence(params Action[] actions) : base(actions.Where(z => z != null).Select(z => z.ToString()).ToArray())
        {
            this.actions = actions.ToList();
        }

        protected override List<Action> GetActions()
        {
            return actions;
        }
    }
}
