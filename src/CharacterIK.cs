using UnityEngine;
using Camelot.Entities;

public class CharacterIK : MonoBehaviour
{

    #region Constants

    /// <summary>
    /// The left hand property in the Animator
    /// </summary>
    const string LEFTHANDPARAMETER = "Extend";

    #endregion

    #region Serialized Fields

    /// <summary>
    /// The Animator of this script
    /// </summary>
    [SerializeField]
    private Animator animator = null;

    #endregion

    #region Private Fields

    /// <summary>
    /// The position to rich of the LeftHand
    /// </summary>
    Vector3? lhPos;

    #endregion

    #region Ik
    [SerializeField]
    bool looking = false;

    [SerializeField]
    Transform lookPosition = null;

    /// <summary>
    /// The look bone weight position
    /// </summary>
    [SerializeField]
    private float lookWeight;
    /// <summary>
    /// The max look at weight
    /// </summary>
    const float maxLookWeight = .7f;
    #endregion

    #region Event Fields
    bool reset = false;
    /// <summary>
    /// Progress of the look-weight fade, in seconds at rate 1, reset by every LookAt call.
    /// </summary>
    float t = 0;
    #endregion


    void OnValidate()
    {
        this.animator = GetComponent<Animator>();
    }

    #region Methods

    /// <summary>
    /// Sets the left hand.
    /// </summary>
    /// <param name="transform">The transform of the left hand target</param>
    public void SetLeftHand(Transform transform)
    {
        // The hand IK weight follows the Animator's Extend parameter, starting from zero so the
        // reach fades in.
        animator.SetFloat(LEFTHANDPARAMETER, 0);
        // Only the position at call time is stored, so a target that moves later is not followed.
        lhPos = transform.position;
    }

    void OnAnimatorIK(int layer)
    {
        if (lhPos != null && animator)
        {
            Debug.LogWarning(animator.GetFloat(LEFTHANDPARAMETER));
            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, animator.GetFloat(LEFTHANDPARAMETER));
            animator.SetIKPosition(AvatarIKGoal.LeftHand, lhPos.Value);
        }


        // Head weight is double the body weight, capped at 1; at the max 0.7 body weight, head
        // weight is 1.
        animator.SetLookAtWeight(lookWeight, 0, lookWeight, Mathf.Min(1, lookWeight * 2), 1);

        if (lookPosition)
        {
            animator.SetLookAtPosition(lookPosition.position);
        }



    }
    #endregion

    /// <summary>
    /// Passing null starts a fade-out and keeps the last target.
    /// </summary>
    internal void LookAt(Transform transform)
    {
        t = 0;
        this.looking = transform != null;
        if (this.looking)
            this.lookPosition = transform;
    }

    void Update()
    {
        if (looking)
        {
            // Fades in over about one second; t stops just above 1, so the weight settles at 0.7.
            this.lookWeight = Mathf.Lerp(0, maxLookWeight, t);
            if (t <= 1)
                t += 1f * Time.deltaTime;
        }
        else if (lookWeight > 0)
        {
            // Fading out reuses t from zero, so the weight drops from 0.7 to 0 over about one
            // second.
            this.lookWeight = Mathf.Lerp(maxLookWeight, 0, t);
            if (t <= 1)
                t += 1f * Time.deltaTime;
        }

    }
}
