/*
 * Builds one locked step that places a character directly through Positioning, optionally facing a
 * second named object, with input disabled and the nav obstacle enabled around the move.
 */
using System;
using System.Collections.Generic;
using Camelot.Entities;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable]
    public class SetPosition : MultiAction
    {
        public override string Name { get { return "SetPosition"; } }
        public override int ArgumentCount { get { return 1; } }

        public SetPosition(params string[] arguments) : base(arguments) { }

        protected override List<Action> GetActions()
        {
            string character = Arguments[0];
            string positionToFace = null;
            // The facing target is optional; with only the character given, Positioning receives
            // null for it.
            if (Arguments.Length > 1)
                positionToFace = Arguments[1];

            List<Action> actions = new List<Action>();
            // Input is disabled and re-enabled inside the locked sequence itself, not as separate
            // outer steps as in Sit and Sleep.
            actions.Add(new Using(
                    new Sequence(
                        new DisableTargetInput(character),
                        new EnableObstacle(character),
                        new Positioning(character, positionToFace),
                        new EnableTargetInput(character)),
                character));
            return actions;
        }
    }
}
