/*
 * Builds the step list for one character attacking another. Both lose input, and the aggressor
 * walks to the target. The pair are then aligned, and the attack animation's event triggers either
 * a blood effect with a hit reaction or a dodge. After that, both regain input. MultiAction runs
 * the returned list in order.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    [Signature("Attack", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.character)]
    public class Attack : MultiAction
    {
       
        public override string Name { get => "Attack"; }
        public override int ArgumentCount { get => 2; }
		public Attack(params string[] arguments) : base (arguments)
		{
		}
	
        protected override List<Action> GetActions()
        {
            string aggressor = Arguments[0];
            string target = Arguments[1];
            bool hit = true;
            // Only the exact string "false" in the optional third argument turns the blow into a
            // miss; any other value, or no third argument, keeps hit true. For example, (a, b,
            // "False") still hits.
            if (Arguments.Length > 2 && Arguments [2].Equals ("false")) {
                hit = false;
            }

		    List<Action> subActions = new List<Action>();
		    subActions.Add(new DisableTargetInput(aggressor));
		    subActions.Add(new DisableTargetInput(target));	
		    subActions.Add(new WalkTo(aggressor, target));
		    subActions.Add(new UsingLocal(
		        new Sequence(
		            new AlignTogether(aggressor, target),
					new Actions.Subactions.AnimateWithEvent(aggressor, Character.Animations.Attack,
			            new Conditional(hit,
			                new Parallel(
					            new Particle("Blood", target),
					            new Animate(target, Character.Animations.Hit, CharacterAnimation.AnimationExitEvent.OnFinished)),
			                new Animate(target, Character.Animations.Dodge, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished))
		            )
		        ),
		        aggressor, target
		    ));
            subActions.Add(new EnableTargetInput(aggressor));
            subActions.Add(new EnableTargetInput(target));
		    return subActions;
        }
    }
}
