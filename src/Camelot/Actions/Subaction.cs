/*
 * Abstract base for single-step actions; it passes its arguments and updates straight through to
 * Action.
 */
using System;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable]
    public abstract class Subaction : Action
    {
        public Subaction(params String[] arguments) : base(arguments) { }
        protected override void OnUpdate() { base.OnUpdate(); }
    }
}
