using System;
using Camelot.UI;

using Input = Camelot.Controls.Input;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that let appear the narration.
  /// </summary>
  [Serializable]
  public class ShowNarration : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "ShowNarration";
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
      // The narration must exist, because it is not checked for null here.
      UIManager.narration.gameObject.SetActive(true);
      Input.isEnabled = false;

      Succeed();
    }

    /// <inheritdoc cref="Action.OnStop"/>
    protected override void OnStop()
    {
      // Stopping this action hides the narration again and gives input back.
      UIManager.narration.gameObject.SetActive(false);
      Input.isEnabled = true;
    }
  }
}
