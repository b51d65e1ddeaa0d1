namespace Camelot.Actions
{
  using Camelot.Entities;
  using Camelot.UI;
  using UnityEngine;

  using Input = Camelot.Controls.Input;

  /// <summary>
  /// Represents an action that let appear the list.
  /// </summary>
  public class ShowList : Action
  {
    /// <summary>
    /// Represents the place the list belongs to.
    /// </summary>
    private GameObject target;

    /// <summary>
    /// Represents the name of the target.
    /// </summary>
    private string name;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "ShowList";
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
    /// Initializes a new instance of the <see cref="ShowList"/> class.
    /// </summary>
    public ShowList(params string[] arguments) : base(arguments)
    {
      // The target is looked up when the action is built. Without a second argument its name is
      // read at once, so a missing target throws here.
      target = Place.Find(arguments[0]);

      if (arguments.Length > 1)
      {
        name = arguments[1];
      }
      else
      {
        name = target.name;
      }
    }

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      ListScript list = UIManager.list;

      if (list)
      {
        // The list takes input away from the player, and HideList gives it back.
        Input.isEnabled = false;

        // Only the part after the last dot is shown; for example, "Hall.Chest" becomes "Chest".
        string finalName = name.Contains(".") ? name.Substring(name.LastIndexOf('.') + 1) : name;

        list.Show(target, finalName);
        Succeed();
      }
      else
      {
        Fail();
      }
    }
  }
}
