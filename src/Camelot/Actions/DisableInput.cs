/*
 * Clears Input.isEnabled, which EnableInput sets again, and succeeds at once.
 */
using System;
using Camelot.Api;
using Camelot.Controls;

namespace Camelot.Actions
{
    [Serializable]
    public class DisableInput : Action
    {
        public override string Name => "DisableInput";

        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            Input.isEnabled = false;
            Succeed();
        }

        public DisableInput() : base()
        {
        }
    }
}
