using System;
using Camelot.UI;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that set dialog text.
  /// </summary>
  [Serializable]
  public class SetDialog : Action
  {
    /// <summary>
    /// The dialog's content.
    /// </summary>
    private string msg;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "SetDialog";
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
    /// Initializes a new instance of the <see cref="SetDialog"/> class.
    /// </summary>
    /// <param name="arguments"> The dialog's content. </param>
    public SetDialog(params string[] arguments) : base(arguments)
    {
      msg = arguments[0];
    }

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      DialogueScript dialogue = UIManager.dialog;

      // A null message makes the action fail.
      if (dialogue && msg != null)
      {
        dialogue.AddLine(msg);

        Succeed();
      }
      else
      {
        Fail();
      }
    }
  }
}
