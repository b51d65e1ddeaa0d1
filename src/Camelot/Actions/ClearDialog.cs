using Camelot.UI;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> to clear the dialog.
  /// </summary>
  public class ClearDialog : Action
  {
    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "ClearDialog";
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
      // A missing dialog is skipped, and the action still succeeds.
      UIManager.dialog?.Clear();

      Succeed();
    }
  }
}
