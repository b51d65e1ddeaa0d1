/*
 * Marker component that converts implicitly to its Transform, or to null.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public static implicit operator Transform(Arrow arrow) { return arrow?.transform; }
}
