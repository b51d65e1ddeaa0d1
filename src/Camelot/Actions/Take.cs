/*
 * Builds the steps for a character to take an item, either from where it lies or from a giver
 * named as a third argument. Input is disabled and the character walks to the giver or the item.
 * Then, with character, item and giver locked, it looks at and aligns with the source, plays the
 * take animation and positions the item on the character with "left". A final LookAt is given only
 * the character. Input is enabled at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    [Serializable]
    [Signature("Take", Signature.ActionType.basic, Signature.ArgType.character, Signature.ArgType.item, Signature.ArgType.character)]
    public class Take : MultiAction
    {
        public override string Name { get { return "Take"; } }
        public override int ArgumentCount { get { return 2; } }

        public Take(params string[] arguments) : base(arguments) { }

        protected override List<Action> GetActions()
        {
            string character = Arguments[0];
            string item = Arguments[1];

            string animatedFrom = null;
            Character characterAnimatedFrom = null;
            // A third argument that names an entity is replaced by the entity's name; one that
            // finds nothing stays as given and still selects the giver branch.
            if (Arguments.Length > 2)
            {
                animatedFrom = Arguments[2];
                GameObject target = Place.Find(animatedFrom);
                if (target && target.Entity() != null)
                {
                    animatedFrom = target.Entity().name;
                    characterAnimatedFrom = target.Character();
                }
            }

            List<Action> actions = new List<Action>();

            actions.Add(new DisableTargetInput(character));
            // The walk uses the raw third argument, not the resolved entity name.
            actions.Add(new WalkTo(character, animatedFrom != null ? Arguments[2] : Arguments[1]));

            // A giver that is a character steps into place together with the taker through
            // AlignTogether; any other giver, or a plain item, is approached with Align.
            actions.Add(
                new UsingLocal(
                    new Sequence(

                        new Conditional(
                            animatedFrom != null,
                            new Sequence(
                                new LookAt(character, animatedFrom),
                                new Conditional(
                                    characterAnimatedFrom != null,
                                    new Sequence(
                                        new AlignTogether(character, animatedFrom)
                                    ),
                                    new Align(character, animatedFrom)
                                )
                            ),
                            new Sequence(
                                new LookAt(character, item),
                                new Align(character, item)
                            )
                        ),

                        new Animate(character, Character.Animations.Take, CharacterAnimation.AnimationExitEvent.OnFinished),
                        new Positioning(item, character, "left"),
                        new LookAt(character)
                    ),
                    character, item, animatedFrom
                )
            );

            actions.Add(new EnableTargetInput(character));
            return actions;
        }
    }
}
