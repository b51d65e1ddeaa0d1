/*
 * Plays a character's sheathe animation for a named item. The Signature attribute lists it as a
 * basic action taking a character and an item. The animation callback banishes the sword on
 * OnFinished and succeeds on OnNoTransitionOrFullyFinished. Both checks require the action to
 * still be running, so late events after a stop are ignored. Stopping puts the sword back in the
 * character's right hand.
 */
using System;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable, Signature("Sheathe", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item)]
    public class Sheathe : Action
    {
        public override string Name { get { return "Sheathe"; } }
        public override int ArgumentCount { get { return 2; } }
        private GameObject sword;
        private Character character;

        public Sheathe(string[] arguments) : base(arguments)
        {
        }
        
        protected override void OnStart()
        {
            character = Place.Find(Arguments[0])?.Character();
            // The sword lookup starts from the character's own object, not from the whole scene.
            sword = character?.gameObject.Find<Item>(Arguments[1]);
            if (!character || !sword)
            {
                Fail();
                return;
            }
            character.Animate(Character.Animations.Sheathe, a =>
            {
                if (Status == Status.Running &&
                    a == CharacterAnimation.AnimationExitEvent.OnFinished)
                {
                    sword.Banish();
                }
                if (Status == Status.Running && 
                    a == CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)
                    Succeed();
            });
        }
        protected override void OnStop()
        {
            if (character && sword)
            {
                character.HoldRight(sword);
            }
        }
    }
}
