/*
 * Builds a single step that plays the named character's get-up animation until it finishes, with
 * the character locked for the duration.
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
    public class Revive : MultiAction
    {
        public override string Name { get { return "Revive"; } }
        public override int ArgumentCount { get { return 1; } }

        public Revive(params string[] arguments) : base(arguments) { }

        protected override List<Action> GetActions()
        {
            GameObject target = GameObject.Find(Arguments[0]);
            // A missing or non-character target marks the action failed, but the step list is
            // still built and returned.
            if (!target || !target.Character())
                Fail();
            
            List<Action> actions = new List<Action>();

            actions.Add(
                new Using(
                    new Animate(Arguments[0], Character.Animations.Getup, CharacterAnimation.AnimationExitEvent.OnFinished),
                    Arguments[0]));

            return actions;
        }
    }
}
