using System.Collections.Generic;
using Camelot.Api;
using Camelot.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace Camelot.UI
{
    /// <summary>
    /// The menu of an object's buttons. Each child is an entry named after its button, with the
    /// button's description as its text; choosing one tells the experience manager.
    /// </summary>
    public class RadialMenuScript : MonoBehaviour
    {
        /// <summary>
        /// The name of the object whose buttons are shown.
        /// </summary>
        private string objectName;

        /// <summary>
        /// Shows one entry per button of the object named <paramref name="objectName"/>.
        /// </summary>
        public void Open(string objectName, List<Interactable.Button> buttons, bool listMode)
        {
            this.objectName = objectName;
            while (transform.childCount > 0)
            {
                Transform entry = transform.GetChild(0);
                entry.SetParent(null);
                Destroy(entry.gameObject);
            }
            foreach (Interactable.Button button in buttons)
            {
                GameObject entry = new GameObject(button.name);
                entry.transform.SetParent(transform);
                entry.AddComponent<RadialMenuButton>();
                entry.AddComponent<Text>().text = button.description;
            }
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Sends "input &lt;button&gt; &lt;object name&gt;" to the experience manager, as
        /// Interactable.PerformDefaultAction does, and closes the menu.
        /// </summary>
        public void Choose(string buttonName)
        {
            Messenger.Upload(string.Format("input {0} {1}", buttonName, objectName), true, false);
            gameObject.SetActive(false);
        }
    }
}
