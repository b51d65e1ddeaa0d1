/*
 * Makes one character, found by exact name, play a dance animation inside Using, with its input
 * disabled while it dances.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    [System.Serializable]
    public class Dance : MultiAction
    {
        public override string Name { get => "Dance"; }
        public override int ArgumentCount { get => 1; }

        public Dance(params string[] arguments) : base (arguments)
        {
        }

        protected override List<Action> GetActions()
        {
            // Fails and returns null when no object has that name or the object has no Character.
            GameObject ch1 = GameObject.Find(Arguments[0]);
            Entities.Character character1 = null;
            if (ch1 == null || (character1 = ch1.Character()) == null)
            {
                Fail();
                return null;
            }

            List<Action> subActions = new List<Action>();

            // The variant depends on whether transform.Find locates a "Female" transform under the
            // character: a hit picks FDance, otherwise MDance plays.
            subActions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(Arguments[0]),
                    new Conditional(character1.transform.Find("Female", true),
                        new Animate(Arguments[0], Character.Animations.FDance, CharacterAnimation.AnimationExitEvent.OnFinished),
                        new Animate(Arguments[0], Character.Animations.MDance, CharacterAnimation.AnimationExitEvent.OnFinished)),
                    new EnableTargetInput(Arguments[0])),
                Arguments[0]));

            return subActions;
        }
    }
}
