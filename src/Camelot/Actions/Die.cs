/*
 * Plays the death animation for one character inside Using, after making the character an
 * obstacle.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    [System.Serializable]
    public class Die : MultiAction
    {
        public override string Name { get => "Die"; }

        public override int ArgumentCount { get => 1; }

        public Die (params string[] arguments)
            : base (arguments)
        {
        }

        protected override List<Action> GetActions()
        {
            GameObject ch1 = GameObject.Find(Arguments[0]);
			if (ch1 == null || ch1.Character() == null)
            {
                Fail();
            }
		    
			// The list is built even after Fail is called. Whether it then runs depends on
			// MultiAction.OnUpdate, which only calls RunActions while Status is Running.
			List<Action> subActions = new List<Action>();

			subActions.Add(new Using(
				new Sequence(
					new EnableObstacle(Arguments[0]),
					new Animate(Arguments[0], Character.Animations.Die, 
						CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)),
				Arguments[0]));

			return subActions;
        }
    }
}
