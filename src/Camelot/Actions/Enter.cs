/*
 * Moves a character into a place through a portal. The character is first placed at the portal's
 * Out transform with input disabled, and the portal opens. The character then walks through to the
 * In transform, with a fade-in in parallel when the third argument is "true". Next the portal
 * closes, the obstacle is disabled and input returns. Finally the obstacle is re-enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [Signature("Enter", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.portal)]
    public class Enter : MultiAction
    {
        public override string Name { get => "Enter"; }
        public override int ArgumentCount { get => 1; }
		public Enter(params string[] arguments) : base (arguments)
		{
		}
		
		protected override List<Action> GetActions()
        {
            string agent = Arguments[0];
            string portal = Arguments[1];

            GameObject portalObject = Place.Find(portal);
            if (!portalObject) {
                Fail();
                return null;
            }
            Portal port = portalObject.GetComponent<Portal>();

            if (!port) {
                Fail();
                return null;
            }
            // Both transforms are required: the walk starts at Out and ends at In, and only their
            // names are passed on to the sub-actions.
            if (!port.In || !port.Out) {
                Fail();
                return null;
            }

            Transform transIn = port.In;
            Transform transOut = port.Out;
            
		    List<Action> subActions = new List<Action>();
            subActions.Add(new Using(
                new Sequence(
                    new Parallel(
                        new DisableTargetInput(agent),
                        new Positioning(agent, transOut.name)),
                    new Open(portal),
                    new Conditional((Arguments.Length > 2 && Arguments[2] == "true"),
                        new Parallel(
                            new FadeIn(),
                            new WalkThrough(agent, transIn.name)),
                        new WalkThrough(agent, transIn.name)),
                    new Parallel(
                        new Close(portal),
                        new DisableObstacle(agent),
						new EnableTargetInput(agent)),
					new EnableObstacle(agent)),
                agent, portal));

		    return subActions;
        }
    }
}
