// Stand-in for the third-party "Outline Effect" asset: a bare component that draws nothing.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
    }
}
