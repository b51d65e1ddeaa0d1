using UnityEngine;

namespace Camelot.Controls {
    /// <summary>
    /// A part of a place that one room camera sees. A tracked entity walking in switches to that
    /// camera.
    /// </summary>
    public class CameraRegion : MonoBehaviour {
        public UnityEngine.Camera Camera;

        public bool Contains(Vector3 point) {
            return GetComponent<Collider>().bounds.Contains(point);
        }

        private void OnTriggerEnter(Collider other) {
            Camelot.Controls.Camera.ChangeTrackingCamera(Camera, other.gameObject);
        }
    }
}
