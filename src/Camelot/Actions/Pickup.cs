/*
 * Has a character pick up an item, optionally from a place given as an extra last argument. Input
 * is turned off, and the character walks to and aligns with that place if one is given. The pickup
 * animation's event then puts the item at the agent's left, and input comes back on.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    [Signature("Pickup", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item)]
    public class Pickup : MultiAction
    {
        public override string Name { get => "Pickup"; }
        public override int ArgumentCount { get => 2; }

		public Pickup( params string[] arguments)
			: base(arguments)
		{
		}

		protected override List<Action> GetActions()
		{
            List<Action> subActions = new List<Action>();

            subActions.Add(new DisableTargetInput(Arguments[0]));

            // target object pickup
            subActions.Add(new Conditional(Arguments.Length > 2, new WalkTo(Arguments[0], Arguments[^1]), null));
            // Arguments[^1] is the last argument, so with (agent, item, shelf) both the walk and
            // the align target the shelf. With two arguments, both Conditionals are skipped.
            subActions.Add(new Using(
					new Sequence(
						new Conditional(Arguments.Length > 2, new Align(Arguments[0], Arguments[^1]), null),
						new Actions.Subactions.AnimateWithEvent(Arguments [0], Character.Animations.Pickup, 
		            		new Positioning(Arguments [1], Arguments [0], "left"))),
                	Arguments[0], Arguments[1]));
            subActions.Add(new EnableTargetInput(Arguments[0]));
			return subActions;
		}
    }
}
