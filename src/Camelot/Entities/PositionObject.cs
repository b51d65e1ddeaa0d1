/*
 * Carries out one placement of a game object: it goes into a character's hand, onto a surface slot
 * or into a place, or it is banished. Handle chooses the case from what the target and the
 * destination are. It returns false only when a surface slot refuses the item or no teleport
 * destination is found, and in both cases the target stays where it was.
 */
using Camelot.Extensions;
using UnityEngine;
using System.Collections.Generic;

namespace Camelot.Entities {
    public class PositionObject {
        static Dictionary<Transform, Dictionary<int, GameObject>> usedPositions = new Dictionary<Transform, Dictionary<int, GameObject>>();
        GameObject target, position;
        int positionIndex;
        bool rightHand;
        GameObject random;

        public PositionObject(GameObject targetObject, GameObject destination, string hand = "left", int index = -1) {
            target = targetObject;
            position = destination;
            positionIndex = index;
            // Only the exact string "left" selects the left hand; any other value selects the
            // right.
            rightHand = hand == "left" ? false : true;
        }

        public bool Handle() {
            var succeeded = true;
            // Checks run in order: no destination banishes; an item goes to a character's hand or
            // to a surface; anything else goes to the destination place, or else to the place that
            // contains the destination, and is banished if there is neither.
            if (!position) {
                target.Banish();
            } else if (target.Item()) {
                if (position.Character()) {
                    Hold(position);
                } else {
                    succeeded = PutOnSurface(position);
                }
            } else if (position.Place()) {
                succeeded = Teleport(position);
            } else if (position.CurrentPlace()) {
                succeeded = Teleport(position.CurrentPlace().gameObject, position);
            } else {
                target.Banish();
            }
            return succeeded;
        }

        private bool PutOnSurface(GameObject position) {
            Surface surface = null;
            SurfacePosition surfacePosition = null;
            var item = target.Item();
            // A surface on the destination itself gives its first slot; a surface on a parent
            // gives the slot matched to the destination's transform.
            if (surface = position.GetComponent<Surface>()) {
                surfacePosition = surface.GetPosition();
            }
            else if (surface = position.GetComponentInParent<Surface>()) {
                surfacePosition = surface.GetPosition(position.transform);
            }
            // With no slot the item is banished, which still counts as success.
            if (!surfacePosition) {
                target.Banish();
                return true;
            } else if (!surfacePosition.CanOccupy(item)) {
                return false;
            }
            item.transform.SetParent(surfacePosition.transform);
            item.transform.localRotation = new Quaternion();
            item.transform.localPosition = Vector3.zero;
            surfacePosition.Occupy(item);
            item.AdjustSurfaceOffset();
            return true;
        }

        private bool Teleport(GameObject location, GameObject position = null) {
            Transform destination = FindPosition(location, ref position);

            if (!destination) { return false; }
            var destinationPosition = destination.position;
            var character = this.target.Character();
            if (character) {
                character.StandUp();
                // Sets the character to return to the destination, so CharacterControls walks it
                // back there whenever it is elsewhere.
                character.controls.returnToPosition = true;
                character.controls.returnPosition = destinationPosition;
            }
            this.target.transform.position = destinationPosition;
            this.target.transform.rotation = destination.rotation;
            // Parenting comes after the world pose is set and keeps that pose.
            this.target.transform.SetParent(location.transform);
            return true;
        }

        private Transform FindPosition(GameObject location, ref GameObject position) {
            Transform destination = null;
            if (position) {
                destination = position.transform;
                // An entity without a Position component is entered through a path portal's In
                // transform, or otherwise at its DefaultPosition.
                if (!position.GetComponent<Position>() && position.Entity()) {
                    if (position.GetComponent<Portal>() && position.GetComponent<Portal>().isPath) {
                        destination = position.GetComponent<Portal>().In;
                    } else {
                        destination = position.Entity().DefaultPosition;
                    }
                }
            } else if (location.Place()) {
                destination = location.Place().Spawn;
            }

            return destination;
        }

        private void Hold(GameObject character) {
            if (rightHand) {
                character.Character().HoldRight(target);
            } else {
                character.Character().HoldLeft(target);

            }
        }
    }
}
