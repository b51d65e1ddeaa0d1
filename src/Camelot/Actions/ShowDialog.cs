/*
 * Opens the dialog and blocks player input while it is shown, failing when the UI manager holds no
 * dialog. Stopping the action undoes this by hiding the dialog and giving input back.
 */
using System;
using Camelot.UI;
using UnityEngine;

using Input = Camelot.Controls.Input;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that let appear the dialog.
  /// </summary>
  [Serializable]
  public class ShowDialog : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "ShowDialog";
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
        // Input stays off until HideDialog or a stop turns it back on.
        Input.isEnabled = false;

        dialogue.Show(true);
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

      // Without a dialog, stopping changes nothing, and input stays blocked.
      if (dialogue)
      {
        Input.isEnabled = true;

        dialogue.Show(false);
      }
    }
  }
}
