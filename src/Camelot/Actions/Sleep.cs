/*
 * Follows the same plan as Sit but for a bed. Input is disabled and the character walks to the
 * bed. Then, with the character locked, the bed's seat position is claimed, the character aligns
 * to it and the lying animation plays until it finishes. Input is enabled at the end.
 */
using System;
using System.Collections.Generic;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [Serializable]
    public class Sleep : MultiAction
    {
        public override string Name { get { return "Sleep"; } }
        public override int ArgumentCount { get { return 2; } }

        public Sleep(params string[] arguments) : base(arguments) { }

        protected override List<Action> GetActions()
        {
            string character = Arguments[0];
            string bed = Arguments[1];

            List<Action> actions = new List<Action>();

            actions.Add(new DisableTargetInput(character));
            actions.Add(new WalkTo(character, bed));

            // Unlike Sit, the lying animation ends on OnFinished rather than on
            // OnNoTransitionOrFullyFinished.
            actions.Add(
                new Using(
                    new Sequence(
                        new CheckSeat(character, bed),
                        new Align(character, bed),
                        new Animate(character, Character.Animations.Lying, CharacterAnimation.AnimationExitEvent.OnFinished)),
                character));

            actions.Add(new EnableTargetInput(character));

            return actions;
        }
    }
}
