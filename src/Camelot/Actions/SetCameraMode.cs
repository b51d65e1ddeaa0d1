/*
 * Sets the camera mode from a name and finishes immediately in OnStart.
 */
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    [System.Serializable]
    public class SetCameraMode : Action
    {
        public override string Name { get => "SetCameraMode"; }
        public override int ArgumentCount { get => 1; }

        string mode;

        public SetCameraMode(params string[] arguments)
            : base(arguments)
        {
            // The mode is lowercased once, so "Track" and "TRACK" both match "track".
            mode = arguments[0].ToLower();
        }

        protected override void OnStart ()
        {
            if (mode == "track") {
                Camelot.Controls.Camera.Mode = Camelot.Controls.Camera.CameraMode.Track;
            }else if (mode == "follow") {
                Camelot.Controls.Camera.Mode = Camelot.Controls.Camera.CameraMode.Follow;
            }else if (mode == "focus") {
                Camelot.Controls.Camera.Mode = Camelot.Controls.Camera.CameraMode.Focus;
            }
            else {
                // An unknown mode is logged as an error, but the action still succeeds and the
                // mode is left unchanged.
                Debug.LogError("Invalid command: SetCameraMode(" + mode + ")");
            }
            Succeed();
        }
    }
}
