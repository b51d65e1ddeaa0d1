/*
 * Makes a named character walk to a named target and finishes once the character is close enough
 * on the ground plane. OnStart rejects locked or missing characters, resolves the target within
 * the character's current place, and succeeds at once if the character is already there; otherwise
 * it starts TryMoveTo and listens to Messenger. Each OnUpdate re-finds the target, turns the
 * character toward the destination and reissues TryMoveTo until reachCondition holds after a move
 * callback. A keyboard interruption or repeated stopped-walking messages fail the walk. Every
 * ending unsubscribes from Messenger and sets returnToPosition.
 */
using System;
using Camelot.Api;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable]
    public class WalkTo : Action
    {
        private const float DISTANCETHRESHOLD = 0.2f;

        private GameObject characterObj;

        private Character character;

        private GameObject target;

        private bool canSucceed;

        /// <summary>
        /// Number of "stopped walking" messages tolerated before the walk fails.
        /// </summary>
        private const int stopThreshold = 5;

        private int stopCounter;

        public override string Name => "WalkTo";

        public override int ArgumentCount => 2;

        public WalkTo(params string[] arguments)
            : base(arguments)
        {
        }

        public Vector3 ZeroY(Vector3 t)
        {
            return new Vector3(t.x, 0f, t.z);
        }

        /// <summary>
        /// The base of 0.2 is multiplied by 6, giving 1.2, for places, for non-entity objects with
        /// a Position, and for path portals. The ternary takes the whole || chain as its condition,
        /// and &amp;&amp; binds before ||.
        /// </summary>
        private float threshold => DISTANCETHRESHOLD * (target.Place() || !target.Entity() && target.GetComponent<Position>() || (target.GetComponent<Portal>() && target.GetComponent<Portal>().isPath) ? 6f : 1f);

        /// <summary>
        /// Compares x and z only: a character at (1, 0, 1) and a destination at (1, 5, 1.1) are 0.1
        /// apart, within the base threshold of 0.2.
        /// </summary>
        private bool reachCondition => Vector3.Distance(ZeroY(characterObj.transform.position), ZeroY(Position(characterObj.transform).position)) < threshold;

        protected override void OnStart()
        {
            characterObj = GameObject.Find(Arguments[0]);
            if ((Locks.IsLocked(Arguments[0], root)) || !characterObj || !(character = characterObj.Character()))
            {
                Fail(); return;
            }
            target = Place.Find(Arguments[1], characterObj.Character().CurrentPlace);
            // Keyboard interruption is routed to StopMoving, which fails a walk that is still
            // running.
            character.controls.onKeyboardInterrupted = StopMoving;
            character.animation.StopPlayingAnimation();
            if (target && characterObj && Position(character.transform))
            {
                // A target that is a character also counts as reached when the walker already
                // stands inside its BoxCollider, so such targets need one.
                if (reachCondition || (target.Character() && target.GetComponent<BoxCollider>().bounds.Contains(character.transform.position)))
                {
                    Succeed(); return;
                }
                canSucceed = false;
                character.TryMoveTo(Position(character.transform).transform.position, delegate
                {
                    canSucceed = true;
                });
                stopCounter = 0;
                // The subscription is removed when the walk stops, fails or succeeds.
                Messenger.Listen += OnStoppedWalking;
            }
            else
            {
                Fail();
            }
        }

        private void OnStoppedWalking(string message, bool send, bool log = false)
        {
            if (Status == Status.Running)
            {
                // An arrival message for this exact character and target ends the walk, but only
                // when the target is a character.
                if (message.Equals($"input arrived {characterObj.name} position {target.name}") && target.Character())
                {
                    Succeed();
                    return;
                }
                if (message.Contains(characterObj.name) && message.ToLower().Contains("stopped walking") && !Locks.IsLocked(characterObj.name) && !Locks.IsLocked(target.name) && !reachCondition)
                {
                    // stopCounter starts at 0 in OnStart, so five stop messages are tolerated and
                    // the sixth fails the walk. Stop messages are ignored while either name is
                    // locked or the destination is already reached.
                    if (stopCounter < stopThreshold)
                    {
                        stopCounter++;
                        return;
                    }
                    Fail();
                }
            }
        }

        private void StopMoving()
        {
            if (Status == Status.Running)
            {
                Fail();
            }
        }

        /// <summary>
        /// Picks the destination in priority order: a SurfacePosition's ground point, the
        /// Interactable's arrow for the given transform, an Interactable entity's DefaultPosition,
        /// a Place's Spawn, and otherwise the target itself. An Interactable that has no arrow and
        /// is not an Entity yields null, which OnStart treats as failure.
        /// </summary>
        private Transform Position(Transform relative)
        {
            Transform transform = null;
            SurfacePosition surfacePosition = target.GetComponentInChildren<SurfacePosition>();
            if (surfacePosition)
            {
                transform = surfacePosition.GetGroundPosition(relative);
            }
            else if (target.Interactable())
            {
                Transform arrow = target.Interactable().Arrow(relative);
                if (arrow != null)
                {
                    transform = arrow;
                }
                else if (target.Entity())
                {
                    transform = target.Entity().DefaultPosition;
                }
            }
            else if (target.Place())
            {
                transform = target.Place().Spawn;
            }
            else
            {
                transform = target.transform;
            }
            return transform;
        }

        protected override void OnUpdate()
        {
            if (Status == Status.Running)
            {
                if(Locks.IsLocked(Arguments[0]) || characterObj == null || target == null)
                {
                    Fail(); return;
                }

                // The target is re-found by name each frame within the current place, so the walk
                // follows a change of place and fails once no match remains.
                target = Place.Find(target.name, characterObj.Character().CurrentPlace);
                if(!target)
                {
                    Fail(); return;
                }

                UpdateRotation(Position(characterObj.transform));
                if (reachCondition && canSucceed)
                {
                    Succeed();
                    return;
                }
                // canSucceed is cleared before each new TryMoveTo, so success needs that call's
                // callback to have set it before a later update, not proximity alone.
                canSucceed = false;
                character.TryMoveTo(Position(characterObj.transform).transform.position, delegate
                {
                    canSucceed = true;
                });
            }
        }

        protected void UpdateRotation(Transform target)
        {
            Quaternion quaternion = Quaternion.LookRotation(-characterObj.transform.position + target.transform.position);
            // Dropping x and z keeps only the turn about the vertical axis. Lerp by deltaTime / 10
            // turns a small fraction each frame, about 0.17% at 60 fps.
            quaternion = new Quaternion(0f, quaternion.y, 0f, quaternion.w);
            characterObj.transform.rotation = Quaternion.Lerp(characterObj.transform.rotation, quaternion, Time.deltaTime / 10f);
        }

        protected override void OnStop()
        {
            Messenger.Listen -= OnStoppedWalking;
            if (character)
            {
                character.controls.returnToPosition = true;
            }
        }

        protected override void OnFail()
        {
            Messenger.Listen -= OnStoppedWalking;
            if (character)
            {
                character.controls.returnToPosition = true;
            }
        }

        protected override void OnSucceed()
        {
            Messenger.Listen -= OnStoppedWalking;
            if (character)
            {
                character.controls.returnToPosition = true;
                // Only a successful walk records where it ended as the new return position.
                character.controls.returnPosition = characterObj.transform.position;
            }
        }
    }
}
