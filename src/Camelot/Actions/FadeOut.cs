using System;
using Camelot.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Camelot.Actions
{
  /// <summary>
  /// Represents an action that let appear a black screen in duration * second.
  /// </summary>
  [Serializable]
  public class FadeOut : Action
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
        return "FadeOut";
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

      // The screen is not activated until the lock on the shared fade screen is granted.
      Lockable.Lock(fade, OnUnlocked);
    }
    
    /// <inheritdoc cref="Action.OnStop"/>
    protected override void OnStop()
    {
      // A stopped fade out leaves the screen clear and hidden.
      fade.transform.GetChild(0).GetComponent<Image>().color = Color.clear;
      fade.SetActive(false);

      Wrap();

      base.OnStop();
    }

    /// <summary>
    /// Launches when fade is unlocked.
    /// </summary>
    private void OnUnlocked()
    {
      if (Status == Status.Running)
      {
        locked = false;
        startTime = Time.time;
        finishTime = startTime + duration;
        // The fade screen becomes visible only when the timed fade actually starts.
        fade.SetActive(true);
      }
    }

    private void Wrap()
    {
      // The wrapped flag releases the lock just once across stop, success and failure.
      if (!wrapped)
      {
        wrapped = true;
        Lockable.Unlock(fade);
      }
    }

    /// <inheritdoc cref="Action.OnSucceed"/>
    protected override void OnSucceed()
    {
      // The screen stays active and fully black after success, so a later FadeIn can lift it.
      fade.transform.GetChild(0).GetComponent<Image>().color = Color.black;

      Wrap();

      base.OnSucceed();
    }

    /// <inheritdoc cref="Action.OnFail"/>
    protected override void OnFail()
    {
      Wrap();

      base.OnFail();
    }

    /// <inheritdoc cref="Action.OnUpdate"/>
    protected override void OnUpdate()
    {
      if (!locked)
      {
        if (Time.time >= finishTime)
        {
          Succeed();

          return;
        }

        // The colour runs from clear at the start time to black at the finish time.
        fade.transform.GetChild(0).GetComponent<Image>().color = Color.Lerp(Color.clear, Color.black, (Time.time - startTime) / duration);
      }
    }
  }
}
