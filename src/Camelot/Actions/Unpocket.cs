/*
 * Builds one step that, with the character and item locked, plays the unpocket animation until it
 * finishes and then positions the item on the character with "left". There is no walking and no
 * input toggling, unlike Take and PutDown.
 */
using System.Collections.Generic;
using Camelot.Controls;
using Camelot.Entities;

namespace Camelot.Actions
{
    [System.Serializable]
    [Signature("Unpocket", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item)]
    public class Unpocket : MultiAction
    {
        public override string Name {
            get { return "Unpocket"; }
        }

        public override int ArgumentCount {
            get {
                return 2;
            }
        }

        public Unpocket(params string[] args) : base(args) { }

        protected override List<Action> GetActions()
        {
            List<Action> actions = new List<Action>();

            actions.Add(
                new Using(
                    new Sequence(
                        new Animate(Arguments[0], Character.Animations.Unpocket, CharacterAnimation.AnimationExitEvent.OnFinished),
                        new Positioning(Arguments[1], Arguments[0], "left"))
                    , Arguments[0], Arguments[1])
                );

            return actions;
        }
    }
}
