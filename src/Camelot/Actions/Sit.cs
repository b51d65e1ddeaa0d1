/*
 * Builds the steps for a character to sit. Input is disabled and the character walks to the seat.
 * Then, with the character locked, the seat position is claimed, the character is aligned to the
 * seat and the sit animation plays. Input is enabled again at the end.
 */
using System;
using System.Collections.Generic;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [Serializable]
    public class Sit : MultiAction
    {
        public override string Name { get { return "Sit"; } }
        public override int ArgumentCount { get { return 2; } }

        public Sit(params string[] arguments) : base(arguments) { }

        protected override List<Action> GetActions()
        {
            string character = Arguments[0];
            string seat = Arguments[1];

            List<Action> actions = new List<Action>();

            actions.Add(new DisableTargetInput(character));
            actions.Add(new WalkTo(character, seat));

            // CheckSeat comes first so the seat is occupied before the character turns and moves
            // into it.
            actions.Add(
                new Using(
                    new Sequence(
                        new CheckSeat(character, seat),
                        new Align(character, seat),
                        new Animate(character, Character.Animations.Sit, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)),
                character));

            actions.Add(new EnableTargetInput(character));

            return actions;
        }
    }
}
