/*
 * Plays a character's pocket animation for a named item. The Signature attribute lists it as a
 * basic action taking a character and an item. The animation callback banishes the item on
 * OnFinished and succeeds on OnNoTransitionOrFullyFinished. Both checks require the action to
 * still be running, so late events after a stop are ignored. Stopping puts the item back in the
 * character's left hand.
 */
using System;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable, Signature("Pocket", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item)]
    public class Pocket : Action
    {
        public override string Name { get { return "Pocket"; } }
        public override int ArgumentCount { get { return 2; } }
        private GameObject item;
        private Character character;

        public Pocket(string[] arguments) : base(arguments)
        {
        }
        
        protected override void OnStart()
        {
            character = Place.Find(Arguments[0])?.Character();
            // The item lookup starts from the character's own object, not from the whole scene.
            item = character?.gameObject.Find<Item>(Arguments[1]);
            if (!character || !item)
            {
                Fail();
                return;
            }
            character.Animate(Character.Animations.Pocket, a =>
            {
                if (Status == Status.Running &&
                    a == CharacterAnimation.AnimationExitEvent.OnFinished)
                {
                    item.Banish();
                }
                if (Status == Status.Running &&
                    a == CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)
                    Succeed();
            });
        }
        protected override void OnStop()
        {
            if (character && item)
            {
                character.HoldLeft(item);
            }
        }
    }
}
