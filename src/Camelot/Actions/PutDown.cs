/*
 * Builds the steps for a character to put an item down. Input is disabled, and the character may
 * walk to a place given as an extra argument. Then, with the character and item locked, it may
 * align to that place and plays the put-down animation, whose event positions the item. Input is
 * re-enabled at the end.
 */
using System;
using System.Collections.Generic;
using Camelot.Actions.Subactions;
using Camelot.Entities;

namespace Camelot.Actions
{
    [Serializable]
    [Signature("PutDown", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item)]
    public class PutDown : MultiAction
    {
        public override string Name { get { return "PutDown"; } }
        public override int ArgumentCount { get { return 2; } }

        public PutDown(params string[] arguments) : base(arguments) { }

        protected override List<Action> GetActions()
        {
            List<Action> actions = new List<Action>();

            actions.Add(new DisableTargetInput(Arguments[0]));
            // With only two arguments, Arguments[^1] is the item itself; the Arguments.Length > 2
            // condition keeps the walk and the alignment from running in that case.
            actions.Add(
                new Conditional(
                    Arguments.Length > 2,
                    new WalkTo(Arguments[0], Arguments[^1]),
                    null)
                );

            actions.Add(
                new Using(
                    new Sequence(
                        new Conditional(
                            Arguments.Length > 2,
                            new Align(Arguments[0], Arguments[^1]),
                            null),
                        new AnimateWithEvent(
                            Arguments[0],
                            Character.Animations.PutDown,
                            new Positioning(Arguments[1])
                            )),
                    Arguments[0], Arguments[1]));

            actions.Add(new EnableTargetInput(Arguments[0]));

            return actions;
        }
    }
}
