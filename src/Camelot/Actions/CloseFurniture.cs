/*
 * Builds the steps for Arguments[0] to close the furniture named in Arguments[1]. Input is
 * disabled and the agent walks over. Inside Using, the agent becomes an obstacle and aligns if the
 * furniture has an animation. It then closes the furniture either through the agent's close
 * animation event or directly. Input is re-enabled as the last step of that sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    public class CloseFurniture : MultiAction
    {
        public override string Name { get => "CloseFurniture"; }
        public override int ArgumentCount { get => 2; }

        public CloseFurniture(params string[] arguments) : base (arguments)
		{
		}

		protected override List<Action> GetActions()
		{
            // should close target
            string agent = Arguments[0];
            string furniture = Arguments[1];

            // A missing object, or one without a Furniture component, fails the action and returns
            // null; MultiAction also fails on a null list at its next update.
            GameObject furnitureObject = Place.Find(furniture);
            if (!furnitureObject) {
                Fail();
                return null;
            }
            Furniture furn = furnitureObject.GetComponent<Furniture>();
            if (!furn) {
                Fail();
                return null;
            }

            List<Action> subActions = new List<Action>();
            subActions.Add(new DisableTargetInput(agent));
            subActions.Add(new WalkTo(agent, furniture));
            subActions.Add(new Using(
                new Sequence(
                    new EnableObstacle(agent),
                    new Conditional(furn.HasAnimation,
                        new Align(agent, furniture),
                        null),
                    new Conditional(furn.RequiresAgentToClose,
                        new Actions.Subactions.AnimateWithEvent(agent, furn.agentCloseAnimation,
                           new Close(furniture)), new Close(furniture)),
                    new EnableTargetInput(agent)), 
                agent, furniture));

			return subActions;
        }
    }
}
