using System.Collections.Generic;
using Camelot.Entities;
using UnityEngine;

namespace Camelot.Extensions
{
    /// <summary>
    /// Lookups and small helpers on engine objects that the actions and entities share.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The Character on the object, or null.
        /// </summary>
        public static Character Character(this GameObject gameObject)
        {
            return gameObject.GetComponent<Character>();
        }

        public static Character Character(this Transform transform)
        {
            return transform.GetComponent<Character>();
        }

        public static Item Item(this GameObject gameObject)
        {
            return gameObject.GetComponent<Item>();
        }

        public static Furniture Furniture(this GameObject gameObject)
        {
            return gameObject.GetComponent<Furniture>();
        }

        /// <summary>
        /// The Entity on the object; on a character this is its Character.
        /// </summary>
        public static Entity Entity(this GameObject gameObject)
        {
            return gameObject.GetComponent<Entity>();
        }

        public static Entity Entity(this Transform transform)
        {
            return transform.GetComponent<Entity>();
        }

        /// <summary>
        /// Looked up directly, not through Entity.Interactable, which calls this method.
        /// </summary>
        public static Interactable Interactable(this GameObject gameObject)
        {
            return gameObject.GetComponent<Interactable>();
        }

        public static Interactable Interactable(this Transform transform)
        {
            return transform.GetComponent<Interactable>();
        }

        /// <summary>
        /// The Place on the object itself.
        /// </summary>
        public static Place Place(this GameObject gameObject)
        {
            return gameObject.GetComponent<Place>();
        }

        /// <summary>
        /// The Place the object is in: its own or its nearest parent's.
        /// </summary>
        public static Place CurrentPlace(this GameObject gameObject)
        {
            return gameObject.GetComponentInParent<Place>();
        }

        public static Position Position(this Transform transform)
        {
            return transform.GetComponent<Position>();
        }

        /// <summary>
        /// The direct children.
        /// </summary>
        public static IEnumerable<Transform> Children(this Transform transform)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                yield return transform.GetChild(i);
            }
        }

        /// <summary>
        /// With recursive, the first descendant with that name, depth first; else the direct child.
        /// Null if there is none.
        /// </summary>
        public static Transform Find(this Transform transform, string name, bool recursive)
        {
            return recursive ? Descendant(transform, z => z.name == name) : transform.Find(name);
        }

        /// <summary>
        /// The first descendant with that name, depth first. A trailing '*' matches any ending, e.g.
        /// "Skin*". Null for a null name, which no object has.
        /// </summary>
        public static GameObject FindRecursive(this GameObject gameObject, string name)
        {
            return name == null ? null : Descendant(gameObject.transform, z => name.EndsWith("*") ? z.name.StartsWith(name.TrimEnd('*')) : z.name == name)?.gameObject;
        }

        /// <summary>
        /// The descendant with that name that has a T, e.g. an item held by a character; else null.
        /// </summary>
        public static GameObject Find<T>(this GameObject gameObject, string name) where T : Component
        {
            return Descendant(gameObject.transform, z => z.name == name && z.GetComponent<T>())?.gameObject;
        }

        /// <summary>
        /// The first descendant that matches, depth first; null if none does.
        /// </summary>
        private static Transform Descendant(Transform transform, System.Func<Transform, bool> match)
        {
            foreach (Transform child in transform.Children())
            {
                Transform found = match(child) ? child : Descendant(child, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the object directly under Limbo, where it is hidden from the places.
        /// </summary>
        public static void Banish(this GameObject gameObject)
        {
            gameObject.transform.SetParent(Entities.Place.Limbo.transform);
        }

        /// <summary>
        /// Prepares the entity for a focus-camera render. Nothing to do while nothing is drawn.
        /// </summary>
        public static void AdjustFocus(this GameObject gameObject, RenderTexture render, bool b)
        {
        }

        /// <summary>
        /// Undoes AdjustFocus.
        /// </summary>
        public static void ClearFocus(this GameObject gameObject)
        {
        }

        public static Vector3 AdjustY(this Vector3 vector, float dy)
        {
            return new Vector3(vector.x, vector.y + dy, vector.z);
        }

        public static Vector3 ResetY(this Vector3 vector)
        {
            return new Vector3(vector.x, 0f, vector.z);
        }
    }
}
