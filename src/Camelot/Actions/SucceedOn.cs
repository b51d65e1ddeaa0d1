namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> that succeeds if a key action succeeds and another optional action is running.
  /// </summary>
  public class SucceedOn : Subaction
  {
    /// <summary>
    /// Represents the key <see cref="Action"/>.
    /// </summary>
    private Action key;

    /// <summary>
    /// Represents the optional <see cref="Action"/>.
    /// </summary>
    private Action optional;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "SucceedOn";
      }
    }

    /// <inheritdoc cref="Action.ArgumentCount"/>
    public override int ArgumentCount
    {
      get
      {
        return 2;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SucceedOn"/> class.
    /// </summary>
    /// <param name="key"> The key <see cref="Action"/>. </param>
    /// <param name="optional"> The optional <see cref="Action"/>. </param>
    public SucceedOn(Action key, Action optional) : base(key.ToString(), optional.ToString())
    {
      this.key = key;
      this.optional = optional;
    }

    /// <inheritdoc cref="Subaction.OnStart"/>
    protected override void OnStart()
    {
      // Both actions share this root and start together in the same frame.
      key.root = root;
      optional.root = root;

      key.Start();
      optional.Start();
    }

    /// <inheritdoc cref="Action.OnUpdate"/>
    protected override void OnUpdate()
    {
      // Only the key decides the outcome. The optional action is stopped the moment the key
      // finishes, whichever way it ends.
      if (key.Status == Status.Succeeded)
      {
        if (optional.Status == Status.Running)
        {
          optional.Stop();
        }

        Succeed();
      }
      else if (key.Status == Status.Failed)
      {
        if (optional.Status == Status.Running)
        {
          optional.Stop();
        }

        Fail();
      }
      else
      {
        // While the key has not finished, both actions get an update; a finished optional action
        // is left alone.
        if (key.Status == Status.Running)
        {
          key.Update();
        }

        if (optional.Status == Status.Running)
        {
          optional.Update();
        }
      }
    }
  }
}
