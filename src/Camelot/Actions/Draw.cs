/*
 * Has a character draw an item. With input disabled, the draw animation plays and its event places
 * the item at the agent's "right" position. Input then returns, all inside one Using step.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    [Signature("Draw", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item)]
    public class Draw : MultiAction
    {
        public override string Name { get => "Draw"; }
        public override int ArgumentCount { get => 2; }

		/// <summary>
		/// This constructor takes a plain array, not params, so callers must pass a string[].
		/// </summary>
		public Draw(string[] arguments)
			: base(arguments)
		{
		}

		protected override List<Action> GetActions()
        {
            string agent = Arguments[0];
            string item = Arguments[1];

		    List<Action> subActions = new List<Action>();
		    subActions.Add(new Using(
		        new Sequence(
		            new DisableTargetInput(agent),
		            new Actions.Subactions.AnimateWithEvent(agent, Character.Animations.Draw,
    				    new Positioning(item, agent, "right")),
		            new EnableTargetInput(agent)), agent));
		    return subActions;
        }
    }
}
