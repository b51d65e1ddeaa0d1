using System;
using Camelot.UI;

using Input = Camelot.Controls.Input;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that hides the narration.
  /// </summary>
  [Serializable]
  public class HideNarration : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "HideNarration";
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
      UIManager.narration.gameObject.SetActive(false);
      Input.isEnabled = true;
      
      Succeed();
    }

    /// <inheritdoc cref="Action.OnStop"/>
    protected override void OnStop()
    {
      // Stopping this action reverses the start: the narration is shown again and input is
      // disabled.
      UIManager.narration.gameObject.SetActive(true);
      Input.isEnabled = false;
    }
  }
}
