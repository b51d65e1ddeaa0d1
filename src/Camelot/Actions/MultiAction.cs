/*
 * Base class for actions built from a list of sub-actions run one after another. OnStart asks the
 * subclass for the list once. Each OnUpdate advances the current step: it starts the step the
 * first time it is seen, moves on when it succeeds and fails the whole action if it fails.
 * Stopping stops the running step and then every earlier step in reverse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    public abstract class MultiAction : Action
    {
        private List<Action> actions;
		private int currentActionIndex = 0;

        protected abstract List<Action> GetActions();

		public MultiAction(params string[] arguments)
			: base(arguments)
        {
		}

		/// <summary>
		/// Resolves each argument with Place.Find and keeps those that are a character, item or
		/// furniture. The first name that resolves to nothing fails the action and ends the scan,
		/// returning what was collected so far.
		/// </summary>
		public virtual List<GameObject> GetObjectsToLock()
        {
            List<GameObject> objects = new List<GameObject>();
            foreach (string arg in Arguments)
            {
                GameObject obj = Place.Find(arg);
                if (!obj) 
                {
                   Fail();
                   break;
                }
                if (obj.Character() || obj.Item () || obj.Furniture ()) {
                  objects.Add(obj);
                }

            }
            return objects;

		}

		protected sealed override void OnStart()
		{
			actions = GetActions();
		}

		protected sealed override void OnUpdate ()
		{
			if (actions == null)
			{
				Fail();
				return;
			}
			if (Status == Status.Running) {
			    RunActions();
			}
		}

		private void RunActions()
		{
			if (currentActionIndex >= actions.Count) {
				Succeed();
				return;
			}

			Action current = actions [currentActionIndex];

			// Have to status-check the first time we start a subaction
			if (current.Status == Status.Waiting) {
				Debug.Log("<color=blue>STARTED</color><color=purple>SUB</color> " + current.ToString());
				// Before it starts, the sub-action is given this action's root.
				current.root = root;
				current.Start();
			}

			// A success returns without updating, so the next step begins on the following frame.
			// A list of n steps therefore needs at least n+1 updates before this action succeeds.
			if (current.Status == Status.Succeeded) {
				Debug.Log("<color=green>SUCCEEDED</color><color=purple>SUB</color> " + current.ToString());
				currentActionIndex++;
				return;
			}

			if (current.Status == Status.Failed) {
				Debug.Log("<color=red>FAILED</color><color=purple>SUB</color> " + current.ToString());
				// Stop animations for completed actions
				for(int i = currentActionIndex - 1; i >= 0; i--)
				{
                    actions[i].Stop();
				}

				Fail();
				return;
			}

			current.Update();
		}

        protected override void OnStop ()
        {
            // Stop the running step, then the animations for completed actions
            if (actions != null && currentActionIndex < actions.Count && actions[currentActionIndex].Status == Status.Running)
                actions[currentActionIndex].Stop();
            for(int i = currentActionIndex - 1; i >= 0; i--)
            {
				actions[i].Stop();
            }
        }
    }
}
