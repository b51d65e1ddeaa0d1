/*
 * Mirror of DisableTargetInput: turns global input on when the named character is the camera's
 * target, succeeds at once, and turns input off again if the step is stopped.
 */
using System;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;
using Camera = Camelot.Controls.Camera;
using Input = Camelot.Controls.Input;

namespace Camelot.Actions
{
    public class EnableTargetInput : Subaction
    {
        public override string Name { get { return "EnableTargetInput"; } }
        public override int ArgumentCount { get { return 0; } }

        GameObject character;

        public EnableTargetInput(params string[] arguments) : base(arguments) { }

        protected override void OnStart()
        {
            // The object is looked up through Place.Find when the step starts; with no argument it
            // stays null and input is not touched.
            if (Arguments.Length != 0)
                character = Place.Find(Arguments[0]);
            Character characterScript = null;
            if (character && (characterScript = character.Character()) && Camera.Target != null && Camera.Target.Equals(characterScript))
                Input.isEnabled = true;
            Succeed();
        }

        protected override void OnStop()
        {
            Character characterScript = null;
            // The condition repeats the start check, so input is switched off only for the same
            // followed character.
            if (character && (characterScript = character.Character()) && Camera.Target != null && Camera.Target.Equals(characterScript))
                Input.isEnabled = false;
        }
    }
}
