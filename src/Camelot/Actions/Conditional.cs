/*
 * Wraps one of two actions, chosen when it is built, and runs it as a child, reporting the child's
 * result as its own.
 */
using System;
using UnityEngine;

namespace Camelot.Actions
{
    public class Conditional : Subaction
    {
        private Action action;
        public override string Name { get { return "Conditional"; } }
        public override int ArgumentCount { get { return 3; } }

        /// <summary>
        /// Runs whenTrue if the condition holds, else whenFalse.
        /// </summary>
        public Conditional(bool condition, Action whenTrue, Action whenFalse) : base(condition.ToString(), whenTrue?.ToString(), whenFalse?.ToString())
        {
            // The branch is fixed here; the condition is not checked again when the step starts.
            action = condition ? whenTrue : whenFalse;
        }

        protected override void OnStart()
        {
            // A null branch means nothing to do, so the step succeeds at once.
            if (action == null)
                Succeed();
            else
            {
                // The child shares this step's root, which Locks compares when deciding ownership.
                action.root = root;
                action.Start();
            }
        }

        protected override void OnUpdate()
        {
            // Polls the child's status each frame and forwards Update only while the child is
            // still running.
            if (action.Status == Status.Succeeded)
                Succeed();
            else if (action.Status == Status.Failed)
                Fail();
            else
                action.Update();
        }

        protected override void OnStop()
        {
            action?.Stop();
        }
    }
}
