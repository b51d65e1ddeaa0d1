/*
 * Builds a single Using step for a spell cast by Arguments[0], with an optional target in
 * Arguments[1]. With a target, the target also loses input and stops moving, and the caster turns
 * toward it. The cast animation's event then launches a projectile before the target's input comes
 * back. Without a target, the caster plays the self-cast animation instead. The caster's input is
 * disabled first and restored last.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    [Signature("Cast", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.character)]
    public class Cast : MultiAction
    {
        public override string Name { get => "Cast"; }
        public override int ArgumentCount { get => 1; }

		public Cast(params string[] arguments) : base (arguments)
		{
		}

        protected override List<Action> GetActions()
        {
            // Any second argument counts as a target; with one argument, target is null and the
            // outer Conditional takes the self-cast branch.
            bool hasTarget = Arguments.Length > 1;
            string target = (hasTarget) ? Arguments [1] : null;
            List<Action> subActions = new List<Action>();

            subActions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(Arguments[0]),
                    new Conditional(hasTarget,
                        new Sequence(
                            new DisableTargetInput(target),
                            new StopMovement(target),
                            new AlignRotation(Arguments [0], target),
                            new Actions.Subactions.AnimateWithEvent(Arguments [0], Character.Animations.Cast,
                    			new Conditional(hasTarget, 
							       new Sequence(new Actions.Basic.Projectile(Arguments[0], target)
                                ), null)),
                     		new EnableTargetInput(target)),
                        new Animate (Arguments [0], Character.Animations.CastSelf, CharacterAnimation.AnimationExitEvent.OnFinished)),
                    new EnableTargetInput(Arguments[0])),
                Arguments[0], target));
            
            return subActions;
        }
    }
}
