using System;
using Camelot.UI;
using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that set an <see cref="GameObject"/> as hearer.
  /// </summary>
  [Serializable]
  public class SetRight : Action
  {
    /// <summary>
    /// The hearer <see cref="GameObject"/>.
    /// </summary>
    private GameObject right;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetRight"/> class.
    /// </summary>
    /// <param name="arguments"> The name of the target <see cref="GameObject"/>. </param>
    public SetRight(params string[] arguments) : base(arguments)
    {
      // The dialog and the hearer are looked up once, when the action is built.
      dialog = UIManager.dialog;
      right = GameObject.Find(arguments[0]);
    }

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "SetRight";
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
    /// Represents the dialogue script.
    /// </summary>
    private DialogueScript dialog;

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      if (!dialog)
      {
        Fail();
      }
      else if (!right)
      {
        // When no hearer object is found, the hearer slot is hidden and the action succeeds.
        UIManager.dialog.ShowHearer(false);

        Succeed();
      }
      else
      {
        // The hearer is set only after its lock is granted, and OnSucceed releases that lock.
        Lockable.Lock(right, OnUnlocked);
      }
    }

    /// <summary>
    /// Called when unlocked.
    /// </summary>
    private void OnUnlocked()
    {
      dialog.SetRight(right);

      UIManager.dialog.ShowHearer(true);

      Succeed();
    }

    /// <inheritdoc cref="Action.OnSucceed"/>
    protected override void OnSucceed()
    {
      Wrap();

      base.OnSucceed();
    }

    /// <summary>
    /// Wraps if the right is not null.
    /// </summary>
    private void Wrap()
    {
      // Only a found hearer was ever locked, so only a found hearer is unlocked.
      if (right)
      {
        Lockable.Unlock(right);
      }
    }
  }
}
