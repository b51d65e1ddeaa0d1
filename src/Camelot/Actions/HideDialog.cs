/*
 * Hides the dialog and hands input back to the player, failing when the UI manager holds no
 * dialog. Stopping the action undoes this by showing the dialog again and blocking input.
 */
using System;
using Camelot.UI;
using UnityEngine;

using Input = Camelot.Controls.Input;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that hides the dialog.
  /// </summary>
  [Serializable]
  public class HideDialog : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "HideDialog";
      }
    }

    /// <inheritdoc cref="Action.ArgumentCount"/>
    public override int ArgumentCount
    {
      get
      {
        return 0;
      }
    }

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      DialogueScript dialogue = UIManager.dialog;

      // The Unity object test counts a missing or destroyed dialog as absent, which leads to Fail.
      if (dialogue)
      {
        // This restores the input that ShowDialog turned off when it opened the dialog.
        Input.isEnabled = true;

        dialogue.Show(false);
        Succeed();
      }
      else
      {
        Fail();
      }
    }

    /// <inheritdoc cref="Action.OnStop"/>
    protected override void OnStop()
    {
      DialogueScript dialogue = UIManager.dialog;

      // Without a dialog, stopping changes nothing, and input keeps its current state.
      if (dialogue)
      {
        Input.isEnabled = false;

        dialogue.Show(true);
      }
    }
  }
}
