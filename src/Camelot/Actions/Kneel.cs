/*
 * Plays the kneel animation for one character inside Using with its input disabled, then
 * re-enables input as a separate step.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Extensions;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    public class Kneel : MultiAction
    {
        private Entities.Character character;

        public override string Name { get => "Kneel"; }
        public override int ArgumentCount { get => 1; }

        public Kneel(params string[] arguments) : base(arguments)
        {
        }

        protected override List<Action> GetActions()
        {
            GameObject person = Place.Find(Arguments[0]);
            // The lookup result is kept in the character field. If the name is not found or has no
            // Character, null is returned without calling Fail, and MultiAction then fails on its
            // first update.
            if (person && (character= person.Character()))
            {
                List<Action> subActions = new List<Action>();
                subActions.Add(new Using(
                    new Sequence(
                        new DisableTargetInput(Arguments[0]),
                        new Animate(Arguments[0], Character.Animations.Kneel, CharacterAnimation.AnimationExitEvent.OnFinished)),
                    Arguments[0]));
                subActions.Add(new EnableTargetInput(Arguments[0]));
                return  subActions;
            }
            return null;
        }
    }
}
