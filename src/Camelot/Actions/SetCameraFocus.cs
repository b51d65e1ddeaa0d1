/*
 * Points the camera at the entity of the object with the given name and finishes inside OnStart,
 * with no update phase.
 */
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    [System.Serializable]
    public class SetCameraFocus : Action
    {
        public override string Name { get => "SetCameraFocus"; }
        public override int ArgumentCount { get => 1; }

        string name;

        public SetCameraFocus (params string[] arguments)
            : base(arguments)
        {
            // The name is captured at construction, so arguments must hold at least one entry.
            name = arguments[0];
        }

        protected override void OnStart ()
        {
            GameObject target = GameObject.Find(name);
            if (target != null)
            {
                Camelot.Controls.Camera.Target = target.Entity ();
                Succeed();
            }
            else
            {
                Fail();
            }
        }
    }
}
