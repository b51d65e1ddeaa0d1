using Camelot.Entities;
using UnityEngine;

namespace Camelot.Controls {
    /// <summary>
    /// The player's input: a master switch that the actions turn off and on, and the keys that
    /// move the camera's target character. One instance sits on the camera controller.
    /// </summary>
    public class Input : MonoBehaviour {
        public static bool isEnabled { get; set; } = true;
        public static bool isVisible { get; set; } = true;

        /// <summary>
        /// Back to the defaults: enabled and visible.
        /// </summary>
        public static void Reset() {
            isEnabled = true;
            isVisible = true;
        }

        /// <summary>
        /// The engine's mouse button, which reads as not pressed while input is disabled.
        /// </summary>
        public static bool GetMouseButtonDown(int button) {
            return isEnabled && UnityEngine.Input.GetMouseButtonDown(button);
        }

        /// <summary>
        /// Keys interrupt whatever walk the target character was told to do, and move it relative
        /// to the active camera.
        /// </summary>
        private void Update() {
            if (!isEnabled) { return; }
            float x = UnityEngine.Input.GetAxis("Horizontal");
            float y = UnityEngine.Input.GetAxis("Vertical");
            Character character = Camera.Target as Character;
            if (character && (x != 0 || y != 0)) {
                character.controls.onKeyboardInterrupted?.Invoke();
                character.controls.Move(x, y);
            }
        }
    }
}
