/*
 * A piece of furniture with an entry point and an exit point. In falls back to the default
 * position when its point is unset or inactive, and Out gives null when its point is inactive.
 */
using UnityEngine;

namespace Camelot.Entities
{
    public class Portal : Furniture
    {
        public bool isPath = false;

        [SerializeField]
        private Transform outPosition;

        [SerializeField]
        private Transform inPosition;

        /// <summary>
        /// Draws a line between the two points in the Scene view so the link can be seen while
        /// editing.
        /// </summary>
        private void OnDrawGizmos()
        {
            if(inPosition != null && outPosition != null)
            {
                Gizmos.DrawLine(inPosition.position, outPosition.position);
            }
        }

        public Transform Out
        {
            get
            {
                if (!outPosition.gameObject.activeInHierarchy)
                {
                    return null;
                }
                return outPosition;
            }
        }

        public Transform In
        {
            get
            {
                if (inPosition != null && inPosition.gameObject.activeInHierarchy)
                {
                    return inPosition;
                }
                return DefaultPosition;
            }
        }
    }
}
