using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    /// <summary>
    /// Camera action that takes no arguments. It copies the active camera into a temporary one and
    /// eases that copy toward the live camera's pose each frame. It succeeds once the two are
    /// within 0.01 in both position and angle.
    /// </summary>
    [System.Serializable]
    public class Pan : Action
    {
        public override string Name { get => "Pan"; }
        public override int ArgumentCount { get => 0; }

        private UnityEngine.Camera active;
        private UnityEngine.Camera second;
		private float transitionSpeed = 1.0f;

		public Pan ()
            : base()
		{
		}

		protected override void OnStart ()
        {
            // The temporary cameras are created here; "second" is destroyed on success, "active"
            // stays as the camera that renders.
            GameObject activeObject = new GameObject();
            activeObject.name = "active";
            active = activeObject.AddComponent<UnityEngine.Camera>();
		    active.transform.position = Camelot.Controls.Camera.ActiveCamera.transform.position;
		    active.transform.rotation = Camelot.Controls.Camera.ActiveCamera.transform.rotation;
			active.fieldOfView = Camelot.Controls.Camera.ActiveCamera.fieldOfView;
		    // The mode is switched to Focus after "active" has copied the pose, so the copy holds
		    // the view from before the switch.
		    Camelot.Controls.Camera.Mode = Camelot.Controls.Camera.CameraMode.Focus;
		    GameObject secondObject = new GameObject();
		    secondObject.name = "second";
            second = secondObject.AddComponent<UnityEngine.Camera>();
		    // "second" only records the pose to aim for, so it never renders.
		    second.enabled = false;
		    second.transform.position = Camelot.Controls.Camera.ActiveCamera.transform.position;
		    second.transform.rotation = Camelot.Controls.Camera.ActiveCamera.transform.rotation;
			second.fieldOfView = Camelot.Controls.Camera.ActiveCamera.fieldOfView;
		    // The real camera is deactivated, so "active" is the one that renders. The real camera
		    // keeps updating and sets the target pose.
		    Camelot.Controls.Camera.ActiveCamera.gameObject.SetActive(false);
		    activeObject.SetActive(true);
		}

		protected override void OnUpdate()
		{
			if (Status == Status.Running) {
				// The curve is sampled with the frame's deltaTime rather than elapsed time. Each
				// frame therefore closes a fraction of the remaining gap, which depends on the
				// frame rate.
				float level = Camelot.Controls.Camera.Curve.Evaluate (Time.deltaTime * transitionSpeed);
				// lerp
				second.transform.position = Camelot.Controls.Camera.ActiveCamera.transform.position;
		      	second.transform.rotation = Camelot.Controls.Camera.ActiveCamera.transform.rotation;
				second.fieldOfView = Camelot.Controls.Camera.ActiveCamera.fieldOfView;
				active.transform.position = Vector3.LerpUnclamped(active.transform.position, second.transform.position, level);

				// LerpAngle takes the shortest way around 360, so a step from 350 to 10 goes
				// through 0 and not back through 180.
				Vector3 eulerAngles = new Vector3(Mathf.LerpAngle(active.transform.rotation.eulerAngles.x, second.transform.rotation.eulerAngles.x, level),
				                                  Mathf.LerpAngle(active.transform.rotation.eulerAngles.y, second.transform.rotation.eulerAngles.y, level),
				                                  Mathf.LerpAngle(active.transform.rotation.eulerAngles.z, second.transform.rotation.eulerAngles.z, level));

				active.transform.eulerAngles = eulerAngles;
			
				if ((active.transform.position - second.transform.position).magnitude < 0.01f) 
				{
					// Rotations are compared as such, so Euler angles of 359.999 and 0 count as the
					// same.
					if (Quaternion.Angle(active.transform.rotation, second.transform.rotation) < 0.01) 
					{
						Object.Destroy(second.gameObject);
						Succeed();
					}	
				}
			}
		}
    }
}
