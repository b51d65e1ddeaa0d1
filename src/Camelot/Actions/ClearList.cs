using Camelot.UI;
using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> to clear the list.
  /// </summary>
  public class ClearList : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "ClearList";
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

      // The action succeeds whether or not a list exists.
      if (list)
      {
        list.Clear();

        Succeed();
      }
      else
      {
        Succeed();
      }
    }
  }
}
