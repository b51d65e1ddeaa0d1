using System;
using System.Collections.Generic;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> that wait for all actions to succeed.
  /// </summary>
  public sealed class Parallel : Subaction
  {
    /// <summary>
    /// Represents the actions to run.
    /// </summary>
    private IEnumerable<Action> actions;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "Parallel";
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

    /// <summary>
    /// Creates a new instance of the <see cref="Parallel"/> class.
    /// </summary>
    /// <param name="actions"> The actions to run in parallel. </param>
    public Parallel(params Action[] actions) : base(actions.ItemsToString(","))
    {
      this.actions = actions;
    }

    /// <inheritdoc cref="Subaction.OnStart"/>
    protected override void OnStart()
    {
      base.OnStart();

      // Every child gets this action's root before it starts, so all the steps run against the
      // same scene context.
      foreach (Action action in actions)
      {
        action.root = root;
        action.Start();
      }
    }

    /// <inheritdoc cref="Action.OnUpdate"/>
    protected override void OnUpdate()
    {
      // Success is checked before failure, so a frame where every child has succeeded ends as
      // success. With no actions at all, this succeeds on the first update.
      if (AreAllSucceeded())
      {
        Succeed();
      }
      else if (HasOneActionFailed())
      {
        // The children that are still running are stopped before this action fails, so none of
        // them keeps running without its parent.
        StopRunningActions();
        Fail();
      }
      else
      {
        // Only children still running get an update. Finished children keep their status and are
        // never updated again.
        foreach (Action action in actions)
        {
          if (action.Status == Status.Running)
          {
            action.Update();
          }
        }
      }
    }

    /// <summary>
    /// Determines if all actions are succeeded.
    /// </summary>
    /// <returns> A value indicating whether all actions are succeeded. </returns>
    private bool AreAllSucceeded()
    {
      foreach (Action action in actions)
      {
        if (action.Status != Status.Succeeded)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Determines if at least one action has failed.
    /// </summary>
    /// <returns> A value indicating whether at least one action has failed. </returns>
    private bool HasOneActionFailed()
    {
      foreach (Action action in actions)
      {
        if (action.Status == Status.Failed)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Stops all running actions.
    /// </summary>
    private void StopRunningActions()
    {
      foreach (Action action in actions)
      {
        if (action.Status == Status.Running)
        {
          action.Stop();
        }
      }
    }

    /// <inheritdoc cref="Action.OnStop"/>
    protected override void OnStop()
    {
      // Stopping reaches the children, finished ones too, as a MultiAction stops its steps.
      foreach (Action action in actions)
      {
        if (action.Status == Status.Running || action.Status == Status.Succeeded)
        {
          action.Stop();
        }
      }
    }
  }
}
