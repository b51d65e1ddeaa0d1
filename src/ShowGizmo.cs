/*
 * Draws a small sphere gizmo at this object's position in the editor.
 */
using UnityEngine;

public class ShowGizmo : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, .05f);
    }
}
