using Camelot.Entities;
using Camelot.Extensions;
using Camelot.Subactions;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an <see cref="Action"/> that let you use objects for a time and unlock all of them when you are done.
  /// </summary>
  public class UsingLocal : Subaction, IUsing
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
        return "UsingLocal";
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
    /// Initializes a new instance of the <see cref="UsingLocal"/> class.
    /// </summary>
    public UsingLocal(Action sequence, params string[] objectsToLock) : base(sequence.ToString())
    {
      this.objectsToLock = objectsToLock.ToList();
      this.sequence = sequence;
    }

    /// <inheritdoc cref="Action.OnStart"/>
    protected override void OnStart()
    {
      // This checks that every named object that is a character stands in the same place. Names
      // that are not characters are skipped.
      Place place = null;

      foreach (string item in objectsToLock)
      {
        Character character = Place.Find(item)?.Character();

        if (character != null)
        {
          // Two characters in different places make the action fail before any lock is taken.
          if (place != null && place != character.CurrentPlace)
          {
            Fail();

            return;
          }

          place = character.CurrentPlace;
        }
      }
    }

    /// <inheritdoc cref="Action.OnUpdate"/>
    protected override void OnUpdate()
    {
      if (Status == Status.Running)
      {
        switch (sequence.Status)
        {
          case Status.Waiting:
            // The locking that follows works the same way as in Using: a null result fails, false
            // waits and retries next update, and true starts the sequence.
            bool? locked = Locks.Lock(this, root, objectsToLock);

            if (locked == null)
            {
              Fail();
            }
            else if (locked == true)
            {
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
      // Locks are released when the action ends by failing, succeeding or being stopped.
      Locks.Unlock(this, objectsToLock);
    }

    /// <inheritdoc cref="Subaction.OnSucceed"/>
    protected override void OnSucceed()
    {
      Locks.Unlock(this, objectsToLock);
    }
  }
}
