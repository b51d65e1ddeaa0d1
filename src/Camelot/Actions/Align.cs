/*
 * Turns and slides a standing character, frame by frame, into the pose given by a target object,
 * then succeeds. OnStart finds the two named objects and picks the goal pose. It caches the pose's
 * position and yaw, the movement speed and a deadline. OnUpdate then rotates every frame but moves
 * only during the first third of the deadline, and succeeds once both yaw and ground position are
 * within tolerance. A coroutine on the character forces success when the deadline passes, even if
 * the pose was not reached. Subclasses reuse the cached pose and override the update and check
 * methods to align only part of it, or to align two characters.
 */
using System.Collections;
using Camelot.Entities;
using UnityEngine;
using Camelot.Extensions;
using Camelot.Controls;

namespace Camelot.Actions
{
    public class Align : Subaction
    {
        /// <summary>
        /// At this rate a 90 degree turn takes half a second, and at 60 frames per second each
        /// frame turns 3 degrees.
        /// </summary>
        public const float ROTATION_SPEED = 180f; //degress per second
        public const float MOVE_SPEED = 0.3f;

        /// <summary>
        /// Yaw tolerance in degrees and horizontal distance tolerance in world units, used by
        /// AreAnglesEqual and IsCloseEnough.
        /// </summary>
        public const float ROTATION_CLOSE_ENOUGH = 0.001f;
        public const float POSITION_CLOSE_ENOUGH = 0.1f;
        public const float CANCEL_AFTER_SECONDS = 2f;

        /// <summary>
        /// Deadline in seconds, set in OnStart: 2 seconds, or 3 when the target is itself a
        /// character. Movement is also limited to its first third.
        /// </summary>
        public float cancel = 0f;

        protected Character character;
        protected Transform target;
        protected Transform goalPose;

        /// <summary>
        /// Goal ground position and yaw, copied from the goal pose in OnStart; AlignTogether
        /// overwrites them with its own computed values.
        /// </summary>
        protected Vector3 characterPosition;
        protected float characterRotationY;

        /// <summary>
        /// Overwritten in OnStart with the character's control speed scaled by speedModifier.
        /// </summary>
        protected float speed = MOVE_SPEED;

        const float speedModifier = 0.3f;

        float startTime;

        public override string Name { get { return "Align"; } }
        public override int ArgumentCount { get { return 2; } }

        public Align(params string[] arguments) : base(arguments) { }

        protected override void OnStart()
        {
            Transform subject = GameObject.Find(Arguments[0])?.transform;
            target = GameObject.Find(Arguments[1])?.transform;

            // The assignment inside the condition sets character only when both objects were
            // found; a failure here leaves it null, which OnStop allows for.
            if (!target || !subject || !(character = subject.Character()))
            {
                Fail();
                return;
            }

            // A character that is not standing is not moved at all, and the step counts as done.
            if (!StandingCheck(character, target))
            {
                Succeed();
                return;
            }

            // An item target needs a surface to align to; an item without one fails the step.
            Item targetItem = target.gameObject.Item();
            if (targetItem && targetItem.Surface == null)
            {
                Fail();
                return;
            }

            startTime = Time.time;
            goalPose = GoalPose(subject);
            characterPosition = goalPose.position;
            characterRotationY = goalPose.eulerAngles.y;
            speed = character.controls.GetSpeed() * speedModifier;

            // Example: a character target gives 2 × 1.5 = 3 seconds, so position updates run only
            // for the first second.
            cancel = CANCEL_AFTER_SECONDS * (target.Character() ?  1.5f  : 1f);
            
            character.animation.Run();
            // The deadline coroutine runs on the character's own MonoBehaviour, so its timer lives
            // on that object.
            character.StartCoroutine(Deadline());
        }
        
        protected virtual bool StandingCheck(Character character, Transform target)
        {
            if (character.Standing)
                return true;
            return false;
        }

        Transform GoalPose(Transform relative)
        {
            // Order of preference: the interactable's arrow chosen relative to the subject, then
            // an entity's default position, then the target's own transform.
            if (target.Interactable())
            {
                if (target.Interactable().Arrows.Length != 0)
                    return target.Interactable().Arrow(relative);
                if (target.Entity())
                    return target.Entity().DefaultPosition;
            }
            return target.transform;
        }

        /// <summary>
        /// If Align can't finish the job, interrupt for the sake of sanity.
        /// </summary>
        private IEnumerator Deadline()
        {
            // Success is forced here, not failure, so a character that never reaches the pose
            // still lets the parent action continue.
            yield return new WaitForSeconds(cancel);

            if (Status == Status.Running)
                TrySucceed();
        }

        protected override void OnUpdate()
        {
            UpdateRotation();

            // Movement stops after cancel / 3 seconds while rotation continues, leaving the rest
            // of the deadline for turning.
            if(Time.time < startTime + cancel / 3 )
                UpdatePosition();
            
            if (IsAligned())
                TrySucceed();
        }

        protected virtual void TrySucceed()
        {
            character.animation.StopRunning();
            Succeed();
        }

        protected virtual bool IsAligned()
        {
            // Both yaw and horizontal position must be within tolerance; IsCloseEnough ignores
            // height.
            return AreAnglesEqual(character.transform.eulerAngles.y, characterRotationY) && IsCloseEnough(character.transform.position, characterPosition);
        }

        protected virtual void UpdateRotation() {
            // Turns at most ROTATION_SPEED × deltaTime degrees toward the goal yaw, the shorter
            // way around; only yaw changes.
            if (character && character.Standing) {
                float moveThisUpdate = ROTATION_SPEED * Time.deltaTime;
                Vector3 eulerAngles = character.transform.eulerAngles;
                eulerAngles.y = Mathf.MoveTowardsAngle(character.transform.eulerAngles.y, characterRotationY, moveThisUpdate);
                character.transform.eulerAngles = eulerAngles;
            }
        }

        protected virtual void UpdatePosition()
        {
            if (character && character.Standing)
            {
                float distanceThisUpdate = speed * Time.deltaTime;
                // Copying the current height into the goal keeps MoveTowards in the horizontal
                // plane, so the character never rises or sinks toward the pose's height.
                characterPosition.y = character.transform.position.y;
                character.transform.position = Vector3.MoveTowards(character.transform.position, characterPosition, distanceThisUpdate);
            }
        }

        //rotation difference can not be 0, so we have some flexibility here
        protected bool AreAnglesEqual(float y1, float y2)
        {
            Quaternion quaternionA = Quaternion.Euler(0, y1, 0);
            Quaternion quaternionB = Quaternion.Euler(0, y2, 0);

            // Quaternion.Angle gives the smallest angle between the two yaws, so 359 and -1
            // degrees compare as 0 degrees apart.
            return Mathf.Abs(Quaternion.Angle(quaternionA, quaternionB)) < ROTATION_CLOSE_ENOUGH;
        }

        protected bool IsCloseEnough(Vector3 v1, Vector3 v2)
        {
            // Heights are zeroed so only ground distance counts; points 0.05 apart horizontally
            // and 2 apart vertically count as close.
            v1.y = 0;
            v2.y = 0;
            if (v1 == v2)
                return true;
            else return Vector3.Magnitude(v2 - v1) < POSITION_CLOSE_ENOUGH;
        }

        protected override void OnSucceed()
        {
            Debug.Log("STOP WALKING");
            base.OnSucceed();
        }
        
        protected override void OnStop()
        {
            // Null-conditional because OnStart may have failed before a character was found.
            character?.animation.StopRunning();
        }
        
    }
}
