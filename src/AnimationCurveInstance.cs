/*
 * Component that wraps a serialized AnimationCurve so other code can sample it.
 */
using UnityEngine;

public class AnimationCurveInstance : MonoBehaviour
{
    [SerializeField]
    AnimationCurve curve;

    public float Evaluate(float value)
    {
        return curve.Evaluate(value);
    }

}
