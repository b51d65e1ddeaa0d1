/*
 * Has a character set an item down, either in place or at an optional target given as the third
 * argument. With a target, the agent walks there, aligns and looks at it before the give
 * animation. The item is then positioned at the target's "left" and the agent calls one-argument
 * LookAt. Input is disabled before these steps and restored after.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    [System.Serializable]
    [Signature("Put", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item, Signature.ArgType.character)]
    public class Put : MultiAction
    {
        public override string Name { get => "Put"; }
        public override int ArgumentCount { get => 2; }

        public Put(params string[] arguments)
            : base(arguments)
        {
        }

        protected override List<Action> GetActions()
        {
			List<Action> subActions = new List<Action>();

            string agent = Arguments[0];
            string item = Arguments[1];
            // Without a third argument, target stays null, and null is what Place.Find and
            // Positioning receive.
            string target = null;
            if (Arguments.Length > 2)
                target  = Arguments[2];

            // If a given target is not found, the method returns null without calling Fail, so the
            // action fails on its first update.
            GameObject tgt = Place.Find(target);
            if (target != null && !tgt)
            {
                return null;
            }
            // A found target is replaced by its Entity's name, so later steps receive that name
            // rather than the argument string.
            if (tgt && tgt.Entity())
                target = tgt.Entity().name;

            subActions.Add(new DisableTargetInput(agent));
            subActions.Add(new Conditional(target != null, new WalkTo(agent, target), null));
            subActions.Add(new Using(
				new Sequence(
                    new Conditional(target != null, 
                        new Sequence(
                            new Align(agent, target),
                            new LookAt(agent, target)
                    ), null),
                    new Animate(agent, Character.Animations.Give, CharacterAnimation.AnimationExitEvent.OnFinished),
                	new Positioning(item, target, "left"),
					new LookAt(agent)),
				agent, item, target));
			subActions.Add(new EnableTargetInput(agent));
			return subActions;
        }
    }
}
