/*
 * Makes two characters dance facing each other. Both lose input together and walk toward each
 * other at the same time. Under UsingLocal they turn to face one another, each plays a dance, and
 * each then calls the one-argument LookAt. Both regain input at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    [System.Serializable]
    public class DanceTogether : MultiAction
    {
        public override string Name { get => "DanceTogether"; }
        public override int ArgumentCount { get => 2; }

        public DanceTogether(params string[] arguments) : base (arguments)
        {
        }

        protected override List<Action> GetActions()
        {
            // Both names must resolve to objects with a Character; either one missing fails the
            // action and returns null before any step is built.
            GameObject ch1 = GameObject.Find(Arguments[0]);
            GameObject ch2 = GameObject.Find(Arguments[1]);
            Entities.Character character1 = null, character2 = null;
            if (ch1 == null || (character1 = ch1.Character()) == null)
            {
                Fail();
                return null;
            }
            if (ch2 == null || (character2 = ch2.Character()) == null)
            {
                Fail();
                return null;
            }
            
            List<Action> subActions = new List<Action>();
			subActions.Add(new Parallel(
				new DisableTargetInput(Arguments[0]),
				new DisableTargetInput(Arguments[1])
			));
			// The two WalkTo steps run in parallel, each heading for the other, so both characters
			// move at once instead of one waiting.
			subActions.Add(new Parallel(
				new WalkTo(Arguments [0], Arguments [1]),
				new WalkTo(Arguments [1], Arguments [0])
            ));
            // Each dancer's variant is decided independently from its own "Female" child, so a
            // mixed pair plays FDance and MDance side by side. The Parallel lets both animations
            // start together, and UsingLocal receives both names.
            subActions.Add(new UsingLocal(
                new Sequence(new Parallel(
                        new LookAt(Arguments[0], Arguments[1]), 
                        new LookAt(Arguments[1], Arguments[0])
                    ), new Parallel(
                        new Conditional(character1.transform.Find("Female", true),
                        new Animate(Arguments[0], Character.Animations.FDance, CharacterAnimation.AnimationExitEvent.OnFinished),
                        new Animate(Arguments[0], Character.Animations.MDance, CharacterAnimation.AnimationExitEvent.OnFinished)),
                        new Conditional(character2.transform.Find("Female", true),
                        new Animate(Arguments[1], Character.Animations.FDance, CharacterAnimation.AnimationExitEvent.OnFinished),
                        new Animate(Arguments[1], Character.Animations.MDance, CharacterAnimation.AnimationExitEvent.OnFinished))
                    ), new LookAt(Arguments[0]), new LookAt(Arguments[1]),
						new EnableTargetInput(Arguments[0]),
						new EnableTargetInput(Arguments[1])),
                Arguments[0], Arguments[1]));

            return subActions;
        }
    }
}
