/*
 * Turns global player input off when the named character is the one the camera follows, then
 * succeeds immediately; stopping the step turns input back on under the same check.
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
    public class DisableTargetInput : Subaction
    {
        public override string Name { get { return "DisableTargetInput"; } }
        public override int ArgumentCount { get { return 0; } }

        private string characterName;
        private GameObject characterObj;

        public DisableTargetInput(params string[] arguments) : base(arguments)
        {
            // ArgumentCount is zero, so the character name is optional and is read only when
            // given.
            if (arguments.Length != 0)
                characterName = arguments[0];
        }

        protected override void OnStart()
        {
            characterObj = GameObject.Find(characterName);
            Character character = null;
            // Input is left as it is when the named character is not the camera's target.
            if (characterObj && (character = characterObj.Character()) && Camera.Target != null && Camera.Target.Equals(character))
                Input.isEnabled = false;
            Succeed();
        }

        protected override void OnStop()
        {
            Character character = null;
            // The same camera check is repeated, so input is restored only if the camera still
            // follows this character.
            if (characterObj && (character = characterObj.Character()) && Camera.Target != null && Camera.Target.Equals(character))
                Input.isEnabled = true;
        }
    }
}
