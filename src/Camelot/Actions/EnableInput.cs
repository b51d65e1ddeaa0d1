/*
 * Sets Input.isVisible and Input.isEnabled back to true, undoing DisableInput, and succeeds at
 * once.
 */
using System;
using Camelot.Api;
using Camelot.Controls;

namespace Camelot.Actions
{
    public class EnableInput : Action
    {
        public override string Name => "EnableInput";

        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            Input.isVisible = true;
            Input.isEnabled = true;
            Succeed();
        }

        public EnableInput() : base()
        {
        }
    }
}
