/*
 * Walks a named character to fixed x, y, z coordinates and succeeds once the character is within
 * 0.5 of them on the ground plane. OnStart fails on a missing character or a coordinate that does
 * not parse, but succeeds at once for a locked character. It turns off return-to-position for the
 * walk and calls MoveTo, which OnUpdate repeats each frame until arrival. A keyboard interruption
 * fails the walk. Every ending restores returnToPosition, and success also stores the arrival
 * point.
 */
using System;
using Camelot.Api;
using Camelot.Controls;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable]
    public class WalkToSpot : Action
    {
        private const float DISTANCETHRESHOLD = 0.5f;

        private GameObject character;

        private Vector3 target;

        private CharacterControls controls;

        public override string Name => "WalkToSpot";

        public override int ArgumentCount => 4;

        public WalkToSpot(params string[] arguments)
            : base(arguments)
        {
        }

        /// <summary>
        /// Heights are ignored, so arrival is judged on the ground plane whatever the Y argument.
        /// </summary>
        private bool reachCondition => Vector3.Distance(character.transform.position.ResetY(), target.ResetY()) < DISTANCETHRESHOLD;

        protected override void OnStart()
        {
            character = GameObject.Find(Arguments[0]);
            if (!character)
            {
                Fail(); return;
            }
            // A locked character is treated as done rather than failed.
            if (Locks.IsLocked(character.name))
            {
                Succeed(); return;
            }
            float x = 0f;
            float y = 0f;
            float z = 0f;
            // float.TryParse uses the current culture, so "1.5" parses only where the dot is the
            // decimal separator. Any coordinate that fails to parse fails the action.
            if (!float.TryParse(Arguments[1], out x) || !float.TryParse(Arguments[2], out y) || !float.TryParse(Arguments[3], out z))
            {
                Fail(); return;
            }
            target = new Vector3(x, y, z);
            character.Character().controls.onKeyboardInterrupted = StopMoving;
            character.Character().animation.StopPlayingAnimation();
            // OnStop, OnFail and OnSucceed use this cached reference. It stays null when OnStart
            // returned earlier, and their checks then skip it.
            controls = character.Character().controls;
            if (character)
            {
                if (reachCondition)
                {
                    Succeed(); return;
                }
                // Return-to-position is off only while walking; each ending sets it back to true.
                controls.returnToPosition = false;
                Messenger.Listen += OnStoppedWalking;
                controls.MoveTo(target);
            }
            else
            {
                Fail();
            }
        }

        private void OnStoppedWalking(string message, bool send, bool log = false)
        {
        }

        private void StopMoving()
        {
            if (Status == Status.Running)
            {
                Fail();
            }
        }

        protected override void OnUpdate()
        {
            if (Status == Status.Running)
            {
                if (character == null)
                {
                    Fail(); return;
                }
                if (reachCondition)
                {
                    Succeed();
                    return;
                }

                // MoveTo is reissued every frame with the same target until reachCondition holds
                // or the character is gone.
                controls.MoveTo(target);
            }
        }

        protected void UpdateRotation(Vector3 target)
        {
            Quaternion quaternion = Quaternion.LookRotation(-character.transform.position + target);
            quaternion = new Quaternion(0f, quaternion.y, 0f, quaternion.w);
            character.transform.rotation = Quaternion.Lerp(character.transform.rotation, quaternion, Time.deltaTime / 10f);
        }

        protected override void OnStop()
        {
            Messenger.Listen -= OnStoppedWalking;
            if (controls)
            {
                controls.returnToPosition = true;
            }
        }

        protected override void OnFail()
        {
            Messenger.Listen -= OnStoppedWalking;
            if (controls)
            {
                controls.returnToPosition = true;
            }
        }

        protected override void OnSucceed()
        {
            Messenger.Listen -= OnStoppedWalking;
            if (controls)
            {
                controls.returnToPosition = true;
                controls.returnPosition = character.transform.position;
            }
        }
    }
}
