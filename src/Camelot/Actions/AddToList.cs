namespace Camelot.Actions
{
  using Camelot.Entities;
  using Camelot.UI;
  using UnityEngine;

  using Camelot.Extensions;

  /// <summary>
  /// Represents an <see cref="Action"/> that adds an <see cref="GameObject"/> with elementary buttons to the list.
  /// </summary>
  public class AddToList : Action
  {
    /// <summary>
    /// Represents the name of the <see cref="GameObject"/>.
    /// </summary>
    private string objName;

    /// <summary>
    /// Represents the description of the <see cref="GameObject"/>.
    /// </summary>
    private string description = string.Empty;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "AddToList";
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
    /// Initializes a new instance of the <see cref="AddToList"/> class.
    /// </summary>
    /// <param name="arguments"> The name of the <see cref="GameObject"/> and its optional description. </param>
    public AddToList(string[] arguments) : base(arguments)
    {
      objName = arguments[0];

      if (arguments.Length > 1)
      {
        description = arguments[1];
      }
    }

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      ListScript list = UIManager.list;

      // When no list exists the action neither succeeds nor fails, so it stays running.
      if (list)
      {
        GameObject entry = list.Add(objName, description);

        // A null result from Add makes the action fail before any buttons are copied.
        if (entry == null)
        {
          Fail();

          return;
        }

        GameObject target = Place.Find(objName);

        if (target != null)
        {
          Interactable interactable = target.Interactable();

          if (interactable != null)
          {
            // Each button of the scene object is copied onto the list entry. The button whose name
            // matches the default action is flagged through the last argument.
            foreach (Interactable.Button button in interactable.GetButtons(out string icon))
            {
              entry.Interactable().Enable(button.name, button.icon, button.description, button.name == icon);
            }
          }
        }

        Succeed();
      }
    }
  }
}
