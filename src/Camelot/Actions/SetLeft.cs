using System;
using Camelot.UI;
using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that set an <see cref="GameObject"/> as speaker.
  /// </summary>
  [Serializable]
  public class SetLeft : Action
  {
    /// <summary>
    /// The speaker <see cref="GameObject"/>.
    /// </summary>
    private GameObject left;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetLeft"/> class.
    /// </summary>
    /// <param name="arguments"> The name of the target <see cref="GameObject"/>. </param>
    public SetLeft(params string[] arguments) : base(arguments)
    {
      // The dialog and the speaker are looked up once, when the action is built, so objects
      // created later are not seen.
      dialog = UIManager.dialog;
      left = GameObject.Find(arguments[0]);
    }

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "SetLeft";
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
      else if (!left)
      {
        // When no speaker object is found, the speaker slot is hidden and the action still
        // succeeds.
        UIManager.dialog.ShowSpeaker(false);

        Succeed();
      }
      else
      {
        // The speaker is set only after its lock is granted, and OnSucceed releases that lock.
        Lockable.Lock(left, OnUnlocked);
      }
    }

    /// <summary>
    /// Called when unlocked.
    /// </summary>
    private void OnUnlocked()
    {
      dialog.SetLeft(left);

      UIManager.dialog.ShowSpeaker(true);

      Succeed();
    }

    /// <inheritdoc cref="Action.OnSucceed"/>
    protected override void OnSucceed()
    {
      Wrap();

      base.OnSucceed();
    }

    /// <summary>
    /// Wraps if the left is not null.
    /// </summary>
    private void Wrap()
    {
      // Only a found speaker was ever locked, so only a found speaker is unlocked.
      if (left)
      {
        Lockable.Unlock(left);
      }
    }
  }
}
