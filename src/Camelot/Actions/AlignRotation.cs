/*
 * Align variant that only turns the character toward the goal yaw and succeeds once the yaw is
 * within tolerance, leaving position untouched; the base deadline still forces success if the turn
 * never completes.
 */
using Camelot.Entities;
using UnityEngine;

namespace Camelot.Actions
{
    public class AlignRotation : Align
    {
        public override string Name { get { return "AlignRotation"; } }

        public AlignRotation(params string[] arguments) : base(arguments) { }

        protected override void OnUpdate()
        {
            UpdateRotation();

            if (IsAligned())
                TrySucceed();
        }

        protected override bool IsAligned()
        {
            return AreAnglesEqual(character.transform.eulerAngles.y, characterRotationY);
        }
    }
}
