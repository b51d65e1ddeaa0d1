using System;
using Camelot.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that take off the black screen duration * second.
  /// </summary>
  [Serializable]
  public class FadeIn : Action
  {
    /// <summary>
    /// The duration of the operation.
    /// </summary>
    public float duration = 1f;

    /// <summary>
    /// Represents the fade.
    /// </summary>
    public GameObject fade;

    /// <summary>
    /// Represents the time we star the action.
    /// </summary>
    private float startTime;

    /// <summary>
    /// Represents the time we finish the action.
    /// </summary>
    private float finishTime;

    /// <summary>
    /// Represents if the fade screen is locked.
    /// </summary>
    private bool locked = true;

    /// <summary>
    /// Represents if we start to passing through a lock screen.
    /// </summary>
    private bool wrapped;

    /// <inheritdoc cref="Action.Name"/>
    public override string Name
    {
      get
      {
        return "FadeIn";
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
      fade = UIManager.fadeScreen;
      // The screen is set to opaque black at once, before waiting for the lock.
      fade.transform.GetChild(0).GetComponent<Image>().color = Color.black;

      // The fade only begins once the lock on the shared fade screen is granted, so two fades
      // never animate it at the same time.
      Lockable.Lock(fade, OnUnlocked);
    }

    /// <inheritdoc cref="Action.OnStop"/>
    protected override void OnStop()
    {
      fade.transform.GetChild(0).GetComponent<Image>().color = Color.black;

      Wrap();

      base.OnStop();
    }

    /// <summary>
    /// Launches when fade is unlocked.
    /// </summary>
    private void OnUnlocked()
    {
      // A grant that arrives after this action has stopped or finished does not start the timer.
      if (Status == Status.Running)
      {
        locked = false;
        startTime = Time.time;
        finishTime = startTime + duration;
      }
    }

    /// <inheritdoc cref="Action.OnSucceed"/>
    protected override void OnSucceed()
    {
      // The fade screen ends fully clear and inactive.
      fade.transform.GetChild(0).GetComponent<Image>().color = Color.clear;
      fade.SetActive(false);

      Wrap();

      base.OnSucceed();
    }

    /// <inheritdoc cref="Action.OnFail"/>
    protected override void OnFail()
    {
      Wrap();

      base.OnFail();
    }

    private void Wrap()
    {
      // The wrapped flag ensures the lock is released only once, even when more than one end path
      // calls Wrap.
      if (!wrapped)
      {
        wrapped = true;
        Lockable.Unlock(fade);
      }
    }

    protected override void OnUpdate()
    {
      // Until the lock is granted, updates do nothing and no time is counted.
      if (!locked)
      {
        if (Time.time >= finishTime)
        {
          Succeed();

          return;
        }

        // Halfway through a 1-second fade, the colour is black blended 50% toward clear.
        fade.transform.GetChild(0).GetComponent<Image>().color = Color.Lerp(Color.black, Color.clear, (Time.time - startTime) / duration);
      }
    }
  }
}
