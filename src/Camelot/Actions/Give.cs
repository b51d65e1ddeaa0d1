/*
 * Hands an item from the character in Arguments[0] to the one in Arguments[2]. Both lose input,
 * and the giver walks to the receiver. Under UsingLocal they face and align, and the item is
 * positioned at the giver's left. Give and take animations then play together, and the item moves
 * to the receiver's left. Both call one-argument LookAt before input returns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    [Signature("Give", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item, Signature.ArgType.character)]
    public class Give : MultiAction
    {
        public GameObject item;
        public GameObject taker;

        public override string Name { get => "Give"; }
        public override int ArgumentCount { get => 2; }

        public Give (params string[] arguments) : base(arguments)
		{
		}

		protected override List<Action> GetActions()
        {
            string giver = Arguments[0];
            // The argument order is giver, item, receiver, matching the Signature attribute.
            string receiver = Arguments[2];

		    List<Action> subActions = new List<Action>();

		    subActions.Add(new DisableTargetInput(giver));
		    subActions.Add(new DisableTargetInput(receiver));

		    subActions.Add(new WalkTo(Arguments[0], Arguments[2]));
            subActions.Add(new UsingLocal(
                new Sequence(
                    new LookAt(Arguments[2], Arguments[0]), 
                    new LookAt(Arguments[0], Arguments[2]),
                    new AlignTogether(Arguments[0], Arguments[2]),
                    new Positioning(Arguments[1], Arguments[0], "left"),
                    new Parallel(
                        new Animate(Arguments[0], Character.Animations.Give, CharacterAnimation.AnimationExitEvent.OnFinished),
                        new Animate(Arguments[2], Character.Animations.Take, CharacterAnimation.AnimationExitEvent.OnFinished)),
                    new Positioning(Arguments[1], Arguments[2], "left"),
                    new LookAt(Arguments[2]), new LookAt(Arguments[0])),
                Arguments[2], Arguments[0]));

		    // Input is restored receiver first, the reverse of the order in which it was disabled.
		    subActions.Add(new EnableTargetInput(receiver));
		    subActions.Add(new EnableTargetInput(giver));
		    return subActions;
        }
    }
}
