using Camelot.Subactions;
using System.Collections.Generic;
using System.Linq;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> that let you use objects for a time and unlock all of them when you are done.
  /// </summary>
  public class Using : Subaction, IUsing
  {
    /// <summary>
    /// Represents the action to execute.
    /// </summary>
    private Action sequence;

    /// <summary>
    /// Represents the objects to lock
    /// </summary>
    private List<string> objectsToLock;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "Using";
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
    /// Initializes a new instance of the <see cref="Using"/> class.
    /// </summary>
    public Using(Action sequence, params string[] objectsToLock) : base(sequence.ToString())
    {
      this.objectsToLock = objectsToLock.ToList();
      this.sequence = sequence;
    }

    /// <inheritdoc cref="Action.OnUpdate"/>
    protected override void OnUpdate()
    {
      // While the sequence is Waiting, this retries the lock every update. A false result means
      // waiting, and a null result means failing.
      if (Status == Status.Running)
      {
        switch (sequence.Status)
        {
          case Status.Waiting:
            bool? locked = Locks.Lock(this, root, objectsToLock);

            if (locked == null)
            {
              Fail();
            }
            else if (locked == true)
            {
              // The sequence starts only after every object is locked, so it never runs without
              // holding its objects.
              sequence.root = root;
              sequence.Start();
            }
            break;

          case Status.Running:
            sequence.Update();
            break;

          case Status.Failed:
            Fail();
            break;

          case Status.Succeeded:
            Succeed();
            break;
        }
      }
    }

    /// <inheritdoc cref="Subaction.OnStop"/>
    protected override void OnStop()
    {
      // A sequence still waiting for its locks has not started, and one that failed is over.
      if (sequence.Status == Status.Running || sequence.Status == Status.Succeeded)
        sequence.Stop();
      Locks.Unlock(this, objectsToLock);
    }

    /// <inheritdoc cref="Subaction.OnFail"/>
    protected override void OnFail()
    {
      // Locks are released on failure, success and stop.
      Locks.Unlock(this, objectsToLock);
    }

    /// <inheritdoc cref="Subaction.OnSucceed"/>
    protected override void OnSucceed()
    {
      Locks.Unlock(this, objectsToLock);
    }
  }
}
