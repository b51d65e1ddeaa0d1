/*
 * Align variant that only moves the character to the goal position, every frame with no time
 * window, and succeeds on position alone; yaw is left unchanged and the base deadline still
 * applies.
 */
using Camelot.Entities;
using UnityEngine;

namespace Camelot.Actions
{
    public class AlignPosition : Align
    {
        public override string Name { get { return "AlignPosition"; } }

        public AlignPosition(params string[] arguments) : base(arguments) { }

        protected override void OnUpdate()
        {
            UpdatePosition();

            if (IsAligned())
                TrySucceed();
        }

        bool IsAligned()
        {
            return IsCloseEnough(character.transform.position, characterPosition);
        }
    }
}
