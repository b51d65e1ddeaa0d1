/*
 * A placeable entity whose visible Mesh child is repositioned by copying a marker transform's
 * local position, rotation and scale, with HandPosition and SurfacePosition as the two markers. It
 * finds its surface through its parents, reports whether it is parented to Limbo, and places
 * direction arrows.
 */
using Camelot.Extensions;
using System.Linq;
using UnityEngine;

namespace Camelot.Entities
{
    [RequireComponent(typeof(Interactable))]
    public class Item : Entity, IPlaceable<Item>
    {
        [SerializeField]
        private Transform mesh;

        [SerializeField]
        internal Transform handPosition;

        [SerializeField]
        internal Transform surfacePosition;

        public SurfacePosition Surface
        {
            get
            {
                return GetComponentInParent<SurfacePosition>();
            }
        }

        public bool IsInLimbo
        {
            get
            {
                return transform.parent && transform.parent.gameObject.Equals(Place.Limbo);
            }
        }

        /// <summary>
        /// In the editor, fills each unset reference from the child of the matching name, and a
        /// missing child leaves the reference null.
        /// </summary>
        private void OnValidate()
        {
            if (handPosition == null)
            {
                handPosition = transform.Find("HandPosition");
            }
            if (surfacePosition == null)
            {
                surfacePosition = transform.Find("SurfacePosition");
            }
            if (mesh == null)
            {
                mesh = transform.Find("Mesh");
            }
        }

        /// <summary>
        /// Copies local values, so the result depends on the adjustment's offsets from its own
        /// parent rather than on its world pose.
        /// </summary>
        internal void Set(Transform adjustment)
        {
            mesh.localPosition = adjustment.localPosition;
            mesh.localEulerAngles = adjustment.localEulerAngles;
            mesh.localScale = adjustment.localScale;
        }

        internal void AddArrow(Transform relative)
        {
            // Reuses an arrow at the same x and z, compared exactly, so repeated calls for one
            // spot keep a single arrow. Otherwise a new Arrow child is made, and either way the
            // arrow then takes relative's position and rotation.
            Transform arrow = Interactable.Arrows.FirstOrDefault(z => z.transform.position.x == relative.transform.position.x && z.transform.position.z == relative.transform.position.z);
            if (!arrow)
            {
                arrow = new GameObject("Arrow").AddComponent<Arrow>().transform;
                arrow.SetParent(transform);
            }

            arrow.position = relative.position;
            arrow.rotation = relative.rotation;
        }

        internal void AdjustSurfaceOffset()
        {
            Set(surfacePosition);
        }

        internal void AdjustHandOffset()
        {
            Set(handPosition);
        }

        public OccupiedPosition<Item> GetOccupiedPosition()
        {
            return GetComponentInParent<SurfacePosition>();
        }
    }
}
