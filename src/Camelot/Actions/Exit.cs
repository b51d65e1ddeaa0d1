/*
 * Has a character leave through a portal. Input is turned off and the character walks to the
 * portal. Inside Using, OpenFurniture opens it, the character walks through to the portal's Out
 * transform, and the portal closes. Input then comes back on.
 */
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    [Signature("Exit", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.portal)]
    public class Exit : MultiAction
    {
        public override string Name { get => "Exit"; }
        public override int ArgumentCount { get => 2; }
		
		public Exit ( params string[] arguments) : base (arguments)
		{
		}
		
		protected override List<Action> GetActions()
        {
            string agent = Arguments[0];

            GameObject portalObject = Place.Find(Arguments[1]);
            if (!portalObject) {
                Fail();
                return null;
            }
            Portal port = portalObject.GetComponent<Portal>();
            if (!port) {
                Fail();
                return null;
            }
            if (!port.Out) {
                Fail();
                return null;
            }
            // The found object's own name replaces the argument string, so later steps use the
            // name Place.Find resolved to.
            string portal = port.name;
            Transform transOut = port.Out;
            
		    List<Action> subActions = new List<Action>();
		    subActions.Add(new DisableTargetInput(agent));
		    subActions.Add(new WalkTo(agent, portal));
            // The fade-out branch is taken when there are fewer than two arguments or the third is
            // exactly "true". Because && binds tighter than ||, (agent, door) alone walks through
            // without fading.
            subActions.Add(new Using(
                new Sequence(
                    new OpenFurniture(agent, portal),
                    new Conditional((Arguments.Length < 2 || Arguments.Length > 2 && Arguments[2] == "true"),
                        new SucceedOn(new FadeOut(), new WalkThrough(agent, transOut.name)),
                        new WalkThrough(agent, transOut.name)),
                    new Close(portal)),
                agent, portal));
            subActions.Add(new EnableTargetInput(agent));

		    return subActions;
		}
    }
}
