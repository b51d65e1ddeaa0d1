/*
 * Entity for furniture that can be opened and closed with an optional Animation, and swapped for
 * an alternate model. OnValidate finds the Main, Alternate, Effect and Default children by name.
 * Open and Close run the Play coroutine forward or backward over the clip and wait its length.
 * They then set the open flag and invoke the caller's callback; if the furniture is already in the
 * requested state, they call back at once. Show and Hide toggle the main model, the alternate
 * model and the Interactable.
 */
using Camelot.Entities;
using Camelot.Extensions;
using System.Collections;
using UnityEngine;

public class Furniture : Entity
{
    [SerializeField]
    protected Transform defaultPosition;

    [SerializeField]
    GameObject replacement;
    [SerializeField]
    GameObject objectToHide;

    public bool open = false;

    /// <summary>
    /// The opening animation
    /// </summary>
    [SerializeField]
    Animation openAnimation;

    [SerializeField]
    AnimationClip animationClip;

    public Character.Animations agentOpenAnimation;

    public Character.Animations agentCloseAnimation;

    public void OnValidate()
    {
        openAnimation = GetComponentInChildren<Animation>();
        objectToHide = transform.Find("Main")?.gameObject;
        replacement = transform.Find("Alternate")?.gameObject;

        this.effectPosition = transform.Find("Effect", true);
        this.defaultPosition = transform.Find("Default", true);

    }

    public override Transform DefaultPosition
    {
        get
        {
            // An inactive Default child yields null rather than falling back to the base position.
            if (this.defaultPosition != null)
            {
                if(defaultPosition.gameObject.activeInHierarchy)
                    return defaultPosition;
                else
                    return null;
            }

            return base.DefaultPosition;
        }
    }

    internal void Show()
    {
        if (replacement)
            replacement.SetActive(false);
        objectToHide.SetActive(true);
        Interactable.enabled = true;
    }

    internal void Hide()
    {
        objectToHide.SetActive(false);
        if (replacement)
            replacement.SetActive(true);
        Interactable.enabled = false;
    }

    public bool RequiresAgentToOpen
    {
        get
        {
            // An agent is needed only while closed, and only if an agent animation other than the
            // enum's default value is set.
            return !open && agentOpenAnimation != default;
        }
    }
    public bool RequiresAgentToClose
    {
        get
        {
            return open && agentCloseAnimation != default;
        }
    }

    /// <summary>
    /// A clip set in the inspector takes precedence over the Animation component's own clip; with
    /// neither, the result is null.
    /// </summary>
    AnimationClip AnimationClip
    {
        get
        {
            if (animationClip != null)
                return animationClip;
            else if (HasAnimation)
                return openAnimation.clip;
            else return null;
        }
    }

    public bool HasAnimation { get { return openAnimation != null; } }

    /// <summary>
    /// Requires a clip; with AnimationClip null, reading the length throws.
    /// </summary>
    public float AnimationLength { get { return AnimationClip.length; } }

    IEnumerator Play(float speed = 1, System.Action OnComplete = null)
    {
        if (openAnimation != null)
        {
            openAnimation.clip = AnimationClip;
            // Speed -1 plays the same clip backwards for closing, from its end.
            openAnimation[AnimationClip.name].speed = speed;
            if (speed < 0)
                openAnimation[AnimationClip.name].time = AnimationLength;
            openAnimation.Play();
            // Play is only called with speed 1 or -1, so the clip length matches the real playback
            // time in both directions.
            yield return new WaitForSeconds(AnimationLength);
        }

        // Without an Animation, the callback still runs, so the open flag still changes.
        OnComplete?.Invoke();

    }

    public void Open(System.Action OnComplete = null)
    {
        System.Action onComplete = () =>
       {
           this.open = true;
           OnComplete?.Invoke();
       };

        if (!open)
            StartCoroutine(Play(1, onComplete));
        else
            onComplete?.Invoke();
    }

    public void Close(System.Action OnComplete = null)
    {
        System.Action onComplete = () =>
       {
           this.open = false;
           OnComplete?.Invoke();
       };

        if (open)
            StartCoroutine(Play(-1, onComplete));
        else
            onComplete?.Invoke();
    }

}
