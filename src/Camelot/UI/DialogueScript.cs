using Camelot.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace Camelot.UI
{
    /// <summary>
    /// The dialog panel: the lines said so far, the speaker's slot on the left and the hearer's on
    /// the right, each showing the entity's name and its portrait.
    /// </summary>
    public class DialogueScript : MonoBehaviour
    {
        /// <summary>
        /// The lines, one a line.
        /// </summary>
        public Text lines;

        /// <summary>
        /// The speaker's slot; its text is the speaker's name.
        /// </summary>
        public Text left;

        /// <summary>
        /// The hearer's slot; its text is the hearer's name.
        /// </summary>
        public Text right;

        public RenderTexture leftPortrait;

        public RenderTexture rightPortrait;

        public void Show(bool visible)
        {
            gameObject.SetActive(visible);
        }

        public void AddLine(string text)
        {
            lines.text += text + "\n";
        }

        public void Clear()
        {
            lines.text = string.Empty;
        }

        public void SetLeft(GameObject speaker)
        {
            left.text = speaker.name;
            Portrait(speaker, leftPortrait);
        }

        public void SetRight(GameObject hearer)
        {
            right.text = hearer.name;
            Portrait(hearer, rightPortrait);
        }

        public void ShowSpeaker(bool visible)
        {
            left.gameObject.SetActive(visible);
        }

        public void ShowHearer(bool visible)
        {
            right.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Draws the entity's portrait through its focus camera; an entity without one keeps the
        /// slot's last portrait.
        /// </summary>
        private static void Portrait(GameObject entity, RenderTexture portrait)
        {
            FocusCamera focusCamera = entity.transform.GetComponentInChildren<FocusCamera>(true);
            if (focusCamera)
            {
                focusCamera.Render(portrait);
            }
        }
    }
}
