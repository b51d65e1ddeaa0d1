/*
 * Keeps one controller that survives scene loads and decides which Unity camera renders and hears,
 * based on a target entity and a mode. Setting Target or Mode reruns SetMode, which disables other
 * cameras and activates one of three: the character's rig (Follow), a shared focus camera whose
 * pose Update copies from the target's own focus camera (Focus), or the camera the target's
 * current place picks (Track). Every static member goes through the instance assigned in Awake.
 */
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;
using Random = UnityEngine.Random;

  namespace Camelot.Controls {
    public class Camera : MonoBehaviour {

        [SerializeField] AnimationCurve curve;
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; every static accessor dereferences it.
        /// </summary>
        [SerializeField] static Camera instance;
        [SerializeField] CameraMode mode;
        [SerializeField] UnityEngine.Camera active_camera;
        public enum CameraMode { Follow, Track, Focus }

        public static AnimationCurve Curve {
            get { return instance.curve; }
        }

        public static CameraMode Mode {
            get { return instance.mode; }
            set { SetMode(value); }
        }

        private Entity target;
        public static Entity Target {
            get { return instance.target; }
            set { SetTarget(value); }
        }

        /// <summary>
        /// Moves audio to the new camera: the old camera's AudioListener is disabled, and the new
        /// one's is enabled or added if it has none.
        /// </summary>
        public static UnityEngine.Camera ActiveCamera {
            get => instance.active_camera;
            private set {
                if (instance.active_camera && instance.active_camera.GetComponent<AudioListener>()) {
                    instance.active_camera.GetComponent<AudioListener>().enabled = false;
                }
                if (value.GetComponent<AudioListener>()) {
                    value.GetComponent<AudioListener>().enabled = true;
                } else { value.gameObject.AddComponent<AudioListener>(); }
                instance.active_camera = value;
            }
        }

        private static UnityEngine.Camera focusCamera;
        /// <summary>
        /// Created on first use as a child of this controller, with a point light under it, and
        /// reused after that.
        /// </summary>
        private static UnityEngine.Camera FocusCamera {
            get {
                if (focusCamera == null) {
                    var cameraObject = Instantiate(new GameObject(), instance.transform);
                    focusCamera = cameraObject.AddComponent<UnityEngine.Camera>();
                    var lightObject = Instantiate(new GameObject(), focusCamera.transform);
                    var light = lightObject.AddComponent<Light>();
                    light.type = LightType.Point;
                }
                return focusCamera;
            }
        }

        void Awake() {
            // The instance must be assigned before SetTarget and SetMode run, since both read and
            // write through it; they apply the serialized target and mode at startup.
            instance = this;
            DontDestroyOnLoad(gameObject);
            SetTarget(target);
            SetMode(mode);
        }

        void OnDestroy() {
            instance = null;
        }

        void Update() {
            // Focus mode copies the target's own focus camera pose and lens every frame instead of
            // activating that camera; a target without one has nothing to copy.
            if (target && mode == CameraMode.Focus && target.FocusCamera) {
                FocusCamera.transform.position = Target.FocusCamera.transform.position;
                FocusCamera.transform.rotation = Target.FocusCamera.transform.rotation;
                FocusCamera.fieldOfView = target.FocusCamera.fieldOfView;
                FocusCamera.nearClipPlane = target.FocusCamera.nearClipPlane;
            }
        }

        static void SetMode(CameraMode mode) {
            instance.mode = mode;
            // With no target the requested mode is only stored, and cameras are left as they are
            // until a target is set.
            if (!Target) { return; }
            // Follow needs a character's camera rig, so a target without a Character component
            // falls back to Track.
            if (!Target.GetComponent<Character>() && mode == CameraMode.Follow) {
                instance.mode = CameraMode.Track;
            }
            // Leaves only the currently active camera enabled before the case below may switch to
            // another one.
            DisableAllCameras();
            switch (instance.mode) {
                case CameraMode.Focus:
                    if (Target.FocusCamera) {
                        if (ActiveCamera) { ActiveCamera.gameObject.SetActive(false); }
                        ActiveCamera = FocusCamera;
                        ActiveCamera.gameObject.SetActive(true);
                    } else { Debug.LogError("Target has no focus camera attached to it"); }
                    break;
                case CameraMode.Follow:
                    if ((Target as Character) != null && (Target as Character).CameraRig) {
                        if (ActiveCamera) { ActiveCamera.gameObject.SetActive(false); }
                        ActiveCamera = (Target as Character).CameraRig;
                        ActiveCamera.gameObject.SetActive(true);
                    } else { Debug.LogError("Target has no follow camera attached to it"); }
                    break;
                case CameraMode.Track:
                    UnityEngine.Camera roomCamera = null;
                    if (Target.CurrentPlace) {
                        // The place picks a camera for the target's transform; if it returns none,
                        // the active camera stays.
                        roomCamera = Target.CurrentPlace.GetActiveCamera(Target.transform);
                        if (roomCamera) {
                            ChangeTrackingCamera(roomCamera);
                        }
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Switches only when tracking is on and the given object resolves to the current target,
        /// so camera changes reported for other entities are ignored.
        /// </summary>
        internal static void ChangeTrackingCamera(UnityEngine.Camera camera, GameObject gameObject) {
            if (Mode == CameraMode.Track && Target == gameObject.Entity()) {
                ChangeTrackingCamera(camera);
            }
        }

        private static void ChangeTrackingCamera(UnityEngine.Camera roomCamera) {
            if (ActiveCamera) { ActiveCamera.gameObject.SetActive(false); }
            ActiveCamera = roomCamera;
            ActiveCamera.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reapplies the current mode so the active camera matches the new target.
        /// </summary>
        static void SetTarget(Entity target) {
            instance.target = target;
            SetMode(Mode);
        }

        static void DisableAllCameras() {
            foreach (UnityEngine.Camera c in FindObjectsOfType<UnityEngine.Camera>()) {
                if (c != ActiveCamera) { c.gameObject.SetActive(false); }
            }
        }

    }
}
