/*
 * Holds the actions offered on an object as buttons and reacts to the mouse. Hovering outlines the
 * object, a left click uploads the default action through Messenger, and a right click opens the
 * radial menu with all buttons. Enable and Disable change the button list from outside. The object
 * counts as active only while that list is non-empty, and Update and OnMouseOver drop the outline
 * whenever it is inactive or input is disabled.
 */
using System.Collections.Generic;
using System.Linq;
using Camelot.Api;
using Camelot.Controls;
using Camelot.Extensions;
using Camelot.UI;
using cakeslice;
using UnityEngine;

namespace Camelot.Entities
{
    [RequireComponent(typeof(Outline))]
    public class Interactable : MonoBehaviour
    {
        /// <summary>
        /// One menu entry: the action name sent on use, its icon and its description.
        /// </summary>
        public class Button
        {
            public Button(string name, string icon, string description)
            {
                this.name = name;
                this.icon = icon;
                this.description = description;
            }

            public string name
            {
                get;
                set;
            }

            public string icon
            {
                get;
                set;
            }

            public string description
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Start writes these into every material that uses the outline shader, so its border
        /// starts transparent.
        /// </summary>
        private static readonly Color REGULAR_OUTLINE_COLOR = Color.clear;
        private static float BORDER_SIZE = 0.07f;
        private List<Button> buttons = new List<Button>();
        private bool highlighted;

        public string defaultAction { get; private set; }

        private bool active
        {
            get
            {
                return buttons.Count > 0;
            }
        }

        private void Start()
        {
            // rend.materials gives the renderer its own material instances, so setting the border
            // here leaves the shared materials untouched.
            foreach (Renderer rend in GetComponentsInChildren<Renderer>())
            {
                foreach (Material mat in rend.materials)
                {
                    if (mat.shader.name == "Custom/OutlineShader")
                    {
                        mat.SetVector("_BorderColor", REGULAR_OUTLINE_COLOR);
                        mat.SetFloat("_Border", BORDER_SIZE);
                    }
                }
            }
        }

        private RadialMenuScript menu { get { return UIManager.menu; } }

        public Arrow[] Arrows
        {
            get
            {
                return GetComponentsInChildren<Arrow>();
            }
        }

        /// <summary>
        /// Returns the arrow in this object's hierarchy nearest to relative by straight-line
        /// distance, or null if there are none.
        /// </summary>
        public Transform Arrow(Transform relative)
        {
            return Arrows.OrderBy(z => Vector3.Distance(relative.position, z.transform.position)).FirstOrDefault();
        }

        internal List<Button> GetButtons(out string defaultAction)
        {
            defaultAction = this.defaultAction;
            return buttons;
        }

        public bool PerformDefaultAction()
        {
            if (defaultAction != null)
            {
                // Sends "input <action> <object name>", for example "input open Door" for a
                // default action named open on an object named Door.
                Messenger.Upload(string.Format("input {0} {1}", defaultAction, gameObject.name), true, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// isDefault makes name the default even when a button of that name already exists, but a
        /// second button with the same name is never added.
        /// </summary>
        public void Enable(string name, string icon, string description, bool isDefault)
        {
            if (isDefault)
            {
                defaultAction = name;
            }
            if (!buttons.Any(z => z.name.Equals(name)))
            {
                buttons.Add(new Button(name, icon, description));
            }
        }

        /// <summary>
        /// Removes the first button with that name and clears the default if it pointed to that
        /// button. Returns the removed button, or null when none matched.
        /// </summary>
        public Button Disable(string name)
        {
            Button button = buttons.FirstOrDefault(z => z.name.Equals(name));

            if (button != null)
            {
                if (defaultAction == button.name)
                {
                    defaultAction = null;
                }
                buttons.Remove(button);
                return button;
            }
            return null;
        }

        /// <summary>
        /// Opens the menu only when there are buttons and this component is enabled, and the return
        /// value tells whether it opened.
        /// </summary>
        public bool OpenIfActive(bool listMode = false)
        {
            if (active && this.enabled)
            {
                menu.Open(gameObject.name, buttons, listMode);
                return true;
            }
            return false;
        }

        public void OnDisable()
        {
            Highlight(false);
        }

        public void OnMouseOver()
        {
            // Runs each frame the pointer is over a collider. Both clicks are checked in the same
            // frame, and losing the active state or input while hovering removes the outline.
            if (active && this.enabled && Camelot.Controls.Input.isEnabled)
            {
                if (!highlighted)
                {
                    Highlight(true);
                }
                if (Camelot.Controls.Input.GetMouseButtonDown(0))
                {
                    PerformDefaultAction();
                }
                if (Camelot.Controls.Input.GetMouseButtonDown(1))
                {
                    OpenIfActive();
                }
            }
            else
            {
                if (highlighted)
                {
                    Highlight(false);
                }
            }
        }

        public void OnMouseExit()
        {
            if (highlighted)
            {
                Highlight(false);
            }
        }

        /// <summary>
        /// Drops the outline in any frame where there are no buttons or input is disabled, whether
        /// or not the mouse callbacks fire.
        /// </summary>
        private void Update()
        {
            if (!active || !Camelot.Controls.Input.isEnabled)
            {
                if (highlighted)
                {
                    Highlight(false);
                }
            }
        }

        /// <summary>
        /// Toggles every Outline in the hierarchy and records the state, so the callers above only
        /// switch when the state changes.
        /// </summary>
        private void Highlight(bool apply)
        {
            highlighted = apply;
            foreach (Outline o in GetComponentsInChildren<Outline>())
            {
                o.enabled = apply;
            }
        }
    }
}
