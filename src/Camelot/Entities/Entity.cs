/*
 * Abstract base for scene objects the player can act on. It gives each one a lazily found
 * Interactable and the Place it sits in, plus standing, looking and effect transforms that
 * subclasses may override.
 */
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Entities
{
    [RequireComponent(typeof(Interactable))]
    public abstract class Entity : MonoBehaviour
    {
        private Interactable interactable;

        [SerializeField]
        protected Transform effectPosition;
        
        
        public virtual Transform DefaultPosition
        {
            get
            {
                return transform;
            }
        }

        public Interactable Interactable
        {
            get
            {
                // The component is cached after the first successful lookup through the
                // Interactable extension.
                if (!interactable)
                {
                    interactable = gameObject.Interactable();
                }
                return interactable;
            }
        }

        public Transform EffectPosition => effectPosition;

        public virtual Transform LookPosition
        {
            get
            {
                return transform;
            }
        }

        public Camera FocusCamera
        {
            get
            {
                // Searched on every access with no caching, and a missing FocusCamera child gives
                // null.
                Transform camera = transform.Find("FocusCamera", true);
                if (camera)
                {
                    return camera.GetComponentInChildren<Camera>(true);
                }
                return null;
            }
        }

        public Place CurrentPlace
        {
            get
            {
                return GetComponentInParent<Place>();
            }
        }

        /// <summary>
        /// The base ignores tag, so subclasses can pick a position per tag.
        /// </summary>
        internal virtual Transform GetEffectPosition(string tag)
        {
            return this.EffectPosition;
        }
    }
}
