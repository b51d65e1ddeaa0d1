using System;
using Camelot.UI;

using Input = Camelot.Controls.Input;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that hides the list.
  /// </summary>
  [Serializable]
  public class HideList : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "HideList";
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
      ListScript list = UIManager.list;

      if (list)
      {
        // A missing list makes the action fail with input unchanged.
        Input.isEnabled = true;

        list.Hide();
        Succeed();
      }
      else
      {
        Fail();
      }
    }
  }
}
