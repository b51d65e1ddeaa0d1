using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> that wait a given time.
  /// </summary>
  public class Wait : Subaction
  {
    /// <summary>
    /// Represents the duration of the wait.
    /// </summary>
    private float duration;

    /// <summary>
    /// Represents the time to wait.
    /// </summary>
    private float endTime;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "Wait";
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
    /// Initializes a new instance of the <see cref="Wait"/> class.
    /// </summary>
    /// <param name="seconds">
    /// The time to wait.
    /// </param>
    public Wait(float seconds) : base(seconds.ToString())
    {
      duration = seconds;
    }

    /// <inheritdoc cref="Subaction.OnStart"/>
    protected override void OnStart()
    {
      base.OnStart();

      float currentTime = Time.time;

      // The end time is fixed at start, so a 2-second wait started at time 10 succeeds on the
      // first update at or after time 12.
      endTime = currentTime + duration;
    }

    /// <inheritdoc cref="Action.OnUpdate"/>
    protected override void OnUpdate()
    {
      base.OnUpdate();

      // A duration of zero or less succeeds on the first update after start.
      if (Time.time >= endTime && Status == Status.Running)
      {
        Succeed();
      }
    }
  }
}
