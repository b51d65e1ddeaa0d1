/*
 * Ends the session. The action succeeds as soon as it starts; on success it stops the action
 * manager, resets input, destroys every GameObject except those named "ActionManager", and loads
 * the "Loading" scene.
 */
using System;
using Camelot.Controls;
using UnityEngine;
using UnityEngine.SceneManagement;
using Input = Camelot.Controls.Input;

namespace Camelot.Actions
{
    [Serializable]
    public class Quit : Action
    {
        public override String Name { get { return "Quit"; } }
        public override int ArgumentCount { get { return 0; } }

        protected override void OnStart()
        {
            Succeed();
        }

        protected override void OnSucceed()
        {
            ActionManager.Stop();
            Input.Reset();
            GameObject[] GOs = UnityEngine.Object.FindObjectsOfType<GameObject>();
            // Only an object named exactly "ActionManager" survives, so that object must keep this
            // name.
            foreach(GameObject go in GOs) {
                if (go.name != "ActionManager")
                    UnityEngine.Object.Destroy(go);
            }
            SceneManager.LoadScene("Loading");
        }
    }
}
