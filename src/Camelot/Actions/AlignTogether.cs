/*
 * Brings two characters face to face. The base setup runs first, then this class replaces the
 * character's goal with a point on the line between the two and adds a matching goal for the
 * target character. Each frame both are turned and moved toward their poses, the target only while
 * it stands, and success needs both to arrive. The target's run animation is started and stopped
 * alongside the subject's.
 */
using Camelot.Entities;
using UnityEngine;
using Camelot.Extensions;

namespace Camelot.Actions
{
    public class AlignTogether : Align
    {
        protected Vector3 targetPosition;
        protected float targetRotationY;

        public override string Name { get { return "AlignTogether"; } }
        public override int ArgumentCount { get { return 2; } }

        public AlignTogether(params string[] arguments) : base(arguments) { }

        protected override void OnStart()
        {
            base.OnStart();

            // Base OnStart may already have failed or succeeded; this adds a failure for a target
            // that is not a character, and the Status check below skips setup in all those cases.
            if (!target.Character())
                Fail();

            if (Status == Status.Running)
            {
                Vector3 midPoint = Vector3.Lerp(target.position, character.transform.position, 0.5f);
                midPoint.y = 0;
                // Each yaw points at the other character: with the target at the origin and the
                // character at (4,0,0), the character gets -90 degrees and the target 90.
                targetRotationY = Vector3.SignedAngle(Vector3.forward, character.transform.position - target.position, Vector3.up);
                characterRotationY = Vector3.SignedAngle(Vector3.forward, target.position - character.transform.position, Vector3.up);
                // Half the distance from the target to the goal pose. Continuing the example, a
                // goal pose 1 unit from the target puts the target at (1.5,0,0) and the character
                // at (2.5,0,0), 1 unit apart.
                float distanceFromMid = (target.position - goalPose.position).magnitude / 2;
                targetPosition = (target.position - midPoint).normalized * distanceFromMid + midPoint;
                characterPosition = (character.transform.position - midPoint).normalized * distanceFromMid + midPoint;

                // Only a standing target is animated, matching the standing checks in the update
                // methods.
                if (target.Character().Standing)
                    target.Character().animation.Run();
            }
        }

        /// <summary>
        /// The base skips alignment and succeeds at once only when neither character is standing.
        /// </summary>
        protected override bool StandingCheck(Character character, Transform target)
        {
            if (!character.Standing && !target.Character().Standing)
                return false;
            return true;
        }

        protected override void TrySucceed()
        {
            target.Character()?.animation.StopRunning();
            base.TrySucceed();
        }

        protected override void OnStop()
        {
            target?.Character()?.animation.StopRunning();
            base.OnStop();
        }

        protected override bool IsAligned()
        {
            // Both characters must reach their own pose before the step succeeds; a target that is
            // not standing is not moved, so its pose is not awaited.
            return base.IsAligned() && (!target.Character().Standing || AreAnglesEqual(target.eulerAngles.y, targetRotationY) && IsCloseEnough(target.position, targetPosition));
        }

        protected override void UpdateRotation()
        {
            base.UpdateRotation();

            if (target.Character() && target.Character().Standing)
            {
                float moveThisUpdate = ROTATION_SPEED * Time.deltaTime;
                Vector3 eulerAngles = target.eulerAngles;
                eulerAngles.y = Mathf.MoveTowardsAngle(target.eulerAngles.y, targetRotationY, moveThisUpdate);
                target.eulerAngles = eulerAngles;
            }
            
        }

        protected override void UpdatePosition()
        {
            base.UpdatePosition();

            if (target.Character() && target.Character().Standing)
            {
                float moveThisUpdate = speed * Time.deltaTime;
                // As in the base, the goal takes the target's current height so it moves only
                // horizontally.
                targetPosition.y = target.position.y;
                target.position = Vector3.MoveTowards(target.position, targetPosition, moveThisUpdate);
            }
        }

    }
}
