/*
 * Base for scripted actions. Each action keeps its string arguments and a status. Start moves the
 * status from Waiting to Running, and Succeed or Fail then ends it, with the matching On* hook
 * called after each change. Subclasses supply Name and ArgumentCount, do their work in OnStart or
 * OnUpdate, and end themselves with Succeed or Fail. Stop cancels an action from outside and lets
 * it undo its work in OnStop. Any other change of status throws.
 */
using System;
using UnityEngine;

namespace Camelot.Actions
{
    public abstract class Action
    {
        /// <summary>
        /// Starts at Waiting, and only Start, Stop, Succeed and Fail change it.
        /// </summary>
        public Status Status { get; private set; } = Status.Waiting;
        protected readonly string[] Arguments;
        public Action root;

        public abstract string Name { get; }

        public abstract int ArgumentCount { get; }

        /// <summary>
        /// Arguments may hold more entries than ArgumentCount, which lets actions take optional
        /// trailing arguments, but fewer throws ActionArgumentException. ArgumentCount is read
        /// here, before any subclass constructor body runs, so it must not depend on subclass
        /// fields.
        /// </summary>
        public Action(params string[] arguments)
        {
            root = this;
            Arguments = arguments;
            if (ArgumentCount > arguments.Length)
                throw new ActionArgumentException(this + " does not have " + ArgumentCount + " arguments.");
        }

        /// <summary>
        /// Renders the action in call form, e.g. Name Pocket with arguments Tom and Sword gives
        /// Pocket(Tom, Sword). A null argument adds nothing between its commas.
        /// </summary>
        public override string ToString()
        {
            var action = Name + "(";
            if (Arguments != null)
            {
                for (var i = 0; i < Arguments.Length; i++)
                {
                    if (i != 0)
                        action += ", ";

                    if (Arguments[i] != null && Arguments[i].Contains(" "))
                        action += string.Format("{0}", Arguments[i]);
                    else
                        action += Arguments[i];
                }
            }

            return action + ")";
        }

        internal void Start()
        {
            // Only a Waiting action can start, so each instance runs at most once.
            if (Status != Status.Waiting) throw new Exception("The status for action \"" + ToString() + "\" has already been set to " + Status + " and cannot be changed to " + Status.Running + ".");
            Status = Status.Running;
            OnStart();
        }

        internal void Stop()
        {
            // Stop accepts both Running and Succeeded, so a finished action can still be undone.
            // Either way the status becomes Failed before OnStop runs.
            if (Status != Status.Running && Status != Status.Succeeded)
                throw new Exception("The status for action \"" + ToString() + "\" has already been set to " + Status +
                                    " and cannot be changed to " + Status.Failed + ".");
            Status = Status.Failed;
            OnStop();
        }

        protected void Succeed()
        {
            // Succeed and Fail both require Running, so calling one after the other, or from
            // OnStop, throws.
            if (Status != Status.Running) throw new Exception("The status for action \"" + ToString() + "\" has already been set to " + Status + " and cannot be changed to " + Status.Succeeded + ".");
            Status = Status.Succeeded;
            OnSucceed();
        }

        protected void Fail()
        {
            if (Status != Status.Running) throw new Exception("The status for action \"" + ToString() + "\" has already been set to " + Status + " and cannot be changed to " + Status.Failed + ".");
            Status = Status.Failed;
            OnFail();
        }

        internal void Update()
        {
            // Only a running action reaches OnUpdate. Waiting and finished actions are ignored.
            if (Status != Status.Running)
                return;
            OnUpdate();
        }

        protected virtual void OnStart()
        {

        }

        protected virtual void OnSucceed()
        {

        }

        protected virtual void OnFail()
        {

        }

        /// <summary>
        /// An overload that only logs an error. Fail calls the parameterless OnFail, not this one.
        /// </summary>
        protected virtual void OnFail(int line = 0)
        {
            Debug.LogError("Action " + Name + " failed at line " + line);
        }

        protected virtual void OnStop()
        {

        }

        protected virtual void OnUpdate()
        {

        }
    }
}
