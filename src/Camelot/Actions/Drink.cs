/*
 * Plays the drink animation for one character inside Using, disabling its input before and
 * re-enabling it after.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    public class Drink : MultiAction
    {
        public override string Name { get => "Drink"; }
        public override int ArgumentCount { get => 1; }

		public Drink(string[] arguments)
			: base(arguments)
		{
		}

		protected override List<Action> GetActions()
        {
            string agent = Arguments[0];

		    List<Action> subActions = new List<Action>();
		    // The animation step completes on the OnNoTransitionOrFullyFinished exit event, and
		    // only then does the sequence re-enable input.
		    subActions.Add(new Using(
		        new Sequence(
		            new DisableTargetInput(agent),
		            new Animate(agent, Character.Animations.Drink, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished),
		            new EnableTargetInput(agent)), agent));
		    return subActions;
        }
    }
}
