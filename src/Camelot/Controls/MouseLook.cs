using UnityEngine;

namespace Camelot.Controls {
    /// <summary>
    /// Turns its object with the mouse around one axis while enabled: Mouse X turns it left and
    /// right, Mouse Y up and down.
    /// </summary>
    public class MouseLook : MonoBehaviour {
        public enum Axis { MouseX, MouseY }

        public Axis axis = Axis.MouseX;
        public float sensitivity = 2f;

        private void Update() {
            if (axis == Axis.MouseX) {
                transform.Rotate(0, UnityEngine.Input.GetAxis("Mouse X") * sensitivity, 0);
            } else {
                transform.Rotate(-UnityEngine.Input.GetAxis("Mouse Y") * sensitivity, 0, 0);
            }
        }
    }
}
