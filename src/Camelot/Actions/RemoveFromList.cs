using Camelot.UI;
using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action to remove a gameobject to the list.
  /// </summary>
  public class RemoveFromList : Action
  {
    /// <summary>
    /// The name of the target.
    /// </summary>
    private string objName;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "RemoveFromList";
      }
    }

    /// <inheritdoc cref="Action.ArgumentCount"/>
    public override int ArgumentCount
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RemoveFromList"/> class.
    /// </summary>
    public RemoveFromList(params string[] arguments) : base(arguments)
    {
      objName = arguments[0];
    }

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      ListScript list = UIManager.list;

      if (list)
      {
        // The action succeeds even when there is no list.
        list.Remove(objName);

        Succeed();
      }
      else
      {
        Succeed();
      }
    }
  }
}
