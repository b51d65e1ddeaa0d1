/*
 * A trigger zone that reports characters entering and leaving it as "input arrived|exited
 * <character> position <name>" messages through Messenger, flagging whether the character is the
 * camera target.
 */
using Camelot.Api;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Entities
{
    public class Position : MonoBehaviour
    {
        private string msg;

        [SerializeField]
        private GameObject associatedObject;

        /// <summary>
        /// Argument 0 is the character's name, 1 the position name and 2 the verb, for example
        /// "input arrived Guard position Door.Inside".
        /// </summary>
        private const string format = "input {2} {0} position {1}";

        private void OnValidate()
        {
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.Character())
            {
                // A position whose name ends in Default reports its associated object's name
                // instead of its own.
                msg = string.Format(format, other.name, this.name.EndsWith("Default") ? associatedObject.name : this.name, "arrived");
                Messenger.Upload(msg, IsCameraTarget(other.gameObject), false);
            }
        }

        private void OnTriggerStay(Collider other)
        {
            // msg is cleared on any exit, so a character still inside after another exit sends a
            // fresh arrival, since one field serves all characters.
            if (other.gameObject.Character() && msg == null)
            {
                msg = string.Format(format, other.name, this.name.EndsWith("Default") ? associatedObject.name : this.name, "arrived");
                Messenger.Upload(msg, IsCameraTarget(other.gameObject), false);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.Character())
            {
                msg = null;
                Messenger.Upload(string.Format(format, other.name, this.name.EndsWith("Default") ? associatedObject.name : this.name, "exited"), IsCameraTarget(other.gameObject), false);
            }
        }

        /// <summary>
        /// Prefixes the name with the associated object's name, or else with the place's, so Inside
        /// on an object Door becomes Door.Inside. Each call adds another prefix.
        /// </summary>
        internal void UpdateName(string place)
        {
            if (associatedObject)
            {
                this.name = string.Format("{0}.{1}", associatedObject.name, this.name);
            }
            else
            {
                this.name = string.Format("{0}.{1}", place, this.name);
            }
        }

        private bool IsCameraTarget(GameObject gameObject)
        {
            return Camelot.Controls.Camera.Target != null && Camelot.Controls.Camera.Target.Equals(gameObject.Character());
        }
    }
}
