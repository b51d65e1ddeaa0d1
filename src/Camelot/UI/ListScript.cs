using Camelot.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace Camelot.UI
{
    /// <summary>
    /// The on-screen item list of a container or place. Its Text is the title; each child is an
    /// entry named after its object, with an Interactable that takes the object's icons.
    /// </summary>
    public class ListScript : MonoBehaviour
    {
        /// <summary>
        /// Shows the list titled <paramref name="title"/>.
        /// </summary>
        public void Show(GameObject target, string title)
        {
            GetComponent<Text>().text = title;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The new entry, or null when an entry with that name is already there.
        /// </summary>
        public GameObject Add(string name, string description)
        {
            if (Find(name))
            {
                return null;
            }
            GameObject entry = new GameObject(name);
            entry.transform.SetParent(transform);
            entry.AddComponent<Interactable>();
            entry.AddComponent<Text>().text = description;
            return entry;
        }

        /// <summary>
        /// An absent name is ignored.
        /// </summary>
        public void Remove(string name)
        {
            Transform entry = Find(name);
            if (entry)
            {
                Drop(entry);
            }
        }

        public void Clear()
        {
            while (transform.childCount > 0)
            {
                Drop(transform.GetChild(0));
            }
        }

        /// <summary>
        /// The entry with that name, or null.
        /// </summary>
        public Transform Find(string name)
        {
            return transform.Find(name);
        }

        /// <summary>
        /// Taken out of the list at once, so that its name is free again in this frame; destroyed
        /// at the end of the frame.
        /// </summary>
        private void Drop(Transform entry)
        {
            entry.SetParent(null);
            Destroy(entry.gameObject);
        }
    }
}
