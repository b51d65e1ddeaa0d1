/*
 * Moves a character with a NavMeshAgent, either to a given point (MoveTo) or one short step in a
 * camera-relative input direction (Move), and uploads walking start, stop and arrival messages.
 * Update re-places an agent that left the navmesh, ends a walk after the agent stalls for three
 * frames in a row, and walks the character back to returnPosition while returnToPosition is set.
 * The agent and a NavMeshObstacle are switched against each other, so the character either
 * navigates or blocks.
 */
using System;
using Camelot.Api;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;
using UnityEngine.AI;

using Input = UnityEngine.Input;
using MouseLook = Camelot.Controls.MouseLook;

namespace Camelot.Controls {
    public class CharacterControls : MonoBehaviour {
        [SerializeField] public readonly float alignTime = .75f;
        [SerializeField] NavMeshObstacle _navMeshObstacle = null;
        public NavMeshObstacle navMeshObstacle {
            get {
                if (_navMeshObstacle == null) { _navMeshObstacle = GetComponentInChildren<NavMeshObstacle>(); }
                return _navMeshObstacle;
            }
        }

        [SerializeField] NavMeshAgent _navMeshAgent = null;
        public NavMeshAgent navMeshAgent {
            get {
                if (_navMeshAgent == null) { _navMeshAgent = GetComponentInChildren<NavMeshAgent>(); }
                return _navMeshAgent;
            }
        }

        [SerializeField] Character _character = null;
        private Character character {
            get {
                if (_character == null) { _character = GetComponent<Character>(); }
                return _character;
            }
        }

        private UnityEngine.GameObject cameraRig;
        private Vector2 previousMovement = Vector2.zero;

        private bool isMoving = false;
        internal MouseLook mouseLookX;
        internal MouseLook mouseLookY;
        public GameObject targetBall;

        internal bool mouseLook {
            set {
                // Mouse look is turned on only while the camera is in Follow mode and the
                // character stands; any other case turns both axes off.
                if (value && Camera.Mode == Camera.CameraMode.Follow && character.Standing) {
                    if (mouseLookX) { mouseLookX.enabled = true; }
                    if (mouseLookY) { mouseLookY.enabled = true; }
                } else {
                    if (mouseLookX) { mouseLookX.enabled = false; }
                    if (mouseLookY) { mouseLookY.enabled = false; }
                }
            }
        }
        public bool returnToPosition = false;
        public Vector3? returnPosition = null;

        public Action onKeyboardInterrupted;
        public Action<bool> OnAligningComplete;

        /// <summary>
        /// Counts down once per stalled frame: starting from 2 it reaches -1 on the third stalled
        /// frame in a row, and that ends the walk.
        /// </summary>
        const int stopCounterDuration = 2;
        int stopCounter = stopCounterDuration;

        protected void Start() {
            if (!targetBall) { targetBall = GameObject.Find("TargetBall"); }
            if (!cameraRig) { cameraRig = GetComponent<Character>().CameraRig.gameObject; }
            // Depends on hierarchy order: the second MouseLook found drives X and the first drives
            // Y.
            if (!mouseLookX) { mouseLookX = GetComponentsInChildren<MouseLook>()[1]; }
            if (!mouseLookY) { mouseLookY = GetComponentsInChildren<MouseLook>()[0]; }
        }

        internal Vector3 GetVelocity() {
            return navMeshAgent != null ? navMeshAgent.velocity : Vector3.zero;
        }

        public float GetSpeed() {
            return navMeshAgent != null ? navMeshAgent.speed : 0f;
        }

        private void Update() {
            if (this.navMeshAgent) {
                // Turning the agent off and on makes Unity place it on the navmesh again; a walk
                // in progress is dropped without a stop message.
                if (this.navMeshAgent.enabled && !navMeshAgent.isOnNavMesh) {
                    isMoving = false;
                    navMeshAgent.enabled = false;
                    navMeshAgent.enabled = true;
                } else if (isMoving && AgentNotMoving) {
                    stopCounter--;
                    if (stopCounter < 0) {
                        stopCounter = stopCounterDuration;
                        StopWalking();
                        isMoving = false;
                    }
                } else {
                    stopCounter = stopCounterDuration;
                }
            }
            // Issues the move again every frame until the character is exactly at returnPosition.
            if (this.returnToPosition && this.returnPosition != null && transform.position != this.returnPosition) {
                this.MoveTo(this.returnPosition.Value);
            }
        }

        Vector3 lastPosition = Vector3.zero;

        internal void RecordPosition() {
            // Uploads only when the position has changed since the last record; lastPosition
            // starts at the origin, so a first record there is silent.
            if (((transform.position) - lastPosition).magnitude > 0) {
                lastPosition = transform.position;
                Messenger.Upload($"{name} arrived at {transform.position}", true, true);
            }
        }

        private bool AgentNotMoving {
            get {
                if (navMeshAgent.isOnNavMesh) {
                    // A zero remaining distance or a speed below 0.05 counts as stalled; off the
                    // navmesh the agent never counts as stalled.
                    return ((navMeshAgent.remainingDistance <= 0) || (navMeshAgent.velocity.magnitude < 0.05f));
                } else {
                    return false;
                }
            }
        }

        public void MoveTo(Vector3 target) {
            this.EnableNavMesh();
            // A walk whose agent has already stalled counts as ended, so a new start message is
            // sent.
            if (isMoving && AgentNotMoving) {
                isMoving = false;
            }
            if (!isMoving) {
                StartWalking();
            }
            isMoving = true;
            if (name == "Player" && targetBall) {
                targetBall.transform.position = target;
            }
            // An explicit move clears the return flag on the character's controls, which cancels a
            // pending walk back.
            this.character.controls.returnToPosition = false;
            navMeshAgent.SetDestination(target);
        }

        public void Move(float x, float y) {
            // Example: input (1, 0) with an unrotated camera gives (2.5, 0, 0), which becomes 3.75
            // after the 1.5 scale and is then clamped to length 1, so the destination is at most
            // one unit away.
            Vector3 movement = new Vector3(x * 2.5f, 0, y * 2.5f);
            if (movement.sqrMagnitude == 0) {
                return;
            }
            this.EnableNavMesh();
            if (isMoving && AgentNotMoving) {
                isMoving = false;
            }
            if (!isMoving) {
                StartWalking();
                isMoving = true;
            }

            movement = Camera.ActiveCamera.transform.rotation * movement;
            // Rotating by the camera makes the input camera-relative; zeroing y keeps the
            // destination on the ground plane.
            movement.y = 0;
            movement *= 1.5f;
            if (movement.sqrMagnitude > 1f) { movement.Normalize(); }
            Vector3 location = transform.position + movement;
            if (targetBall) {
                targetBall.transform.position = location;
            }
            navMeshAgent.SetDestination(location);
        }

        public void EnableNavMeshObstacle() {
            // As an obstacle the character stops returning to its position; leaving obstacle mode
            // turns that back on.
            if (navMeshAgent) { navMeshAgent.enabled = false; }
            navMeshObstacle.enabled = true;
            this.returnToPosition = false;
        }

        public void DisableNavMeshObstacle() {
            navMeshObstacle.enabled = false;
            if (navMeshAgent) { navMeshAgent.enabled = true; }
            this.returnToPosition = true;
        }

        private void EnableNavMesh() {
            if (!navMeshAgent || this.navMeshAgent.enabled) { return; }
            this.navMeshObstacle.enabled = false;
            this.navMeshAgent.enabled = true;
        }

        private void DisableNavMesh() {
            if (!navMeshAgent || !this.navMeshAgent.enabled) { return; }
            this.navMeshAgent.enabled = false;
        }

        private void StartWalking() {
            // The second argument is true only when this character is the camera target.
            Messenger.Upload($"{name} started walking at {transform.position}", gameObject.Character() == Camera.Target, true);
        }

        private void StopWalking() {
            Messenger.Upload($"{name} stopped walking at {transform.position}", gameObject.Character() == Camera.Target, true);
        }

        internal void ResetNavMesh() {
            navMeshAgent.enabled = false;
            navMeshAgent.enabled = true;
        }
    }
}
