/*
 * Builds the steps for Arguments[0] to open the furniture in Arguments[1]. Input is turned off and
 * the agent walks over. Inside Using, the agent becomes an obstacle, aligns if the furniture has
 * an animation, and opens it. Input then comes back on.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    public class OpenFurniture : MultiAction
    {
        public override string Name { get => "OpenFurniture"; }
        public override int ArgumentCount { get => 2; }

        public OpenFurniture (params string[] arguments)
            : base (arguments)
        {
        }

        protected override  List<Action> GetActions()
        {
            string agent = Arguments[0];
            string furniture = Arguments[1];

            // A missing object or missing Furniture component fails the action and returns null.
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
            // When the furniture needs the agent, the agent's open animation and the Open step run
            // in parallel; the opening does not wait for an animation event as it does in
            // CloseFurniture.
            subActions.Add(new Using(
                new Sequence(
                    new EnableObstacle(agent),
                    new Conditional(furn.HasAnimation,
                        new Align(agent, furniture),
                        null),
                    new Conditional(furn.RequiresAgentToOpen,
                        new Parallel(
                            new Animate(agent, furn.agentOpenAnimation, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished),
                            new Open(furniture)),
                        new Open(furniture))), agent, furniture));
			subActions.Add(new EnableTargetInput(agent));

			return subActions;
        }
    }
}
