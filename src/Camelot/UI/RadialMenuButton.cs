using UnityEngine;

namespace Camelot.UI
{
    /// <summary>
    /// An entry of the radial menu, named after its button. A left press on it chooses the button.
    /// </summary>
    public class RadialMenuButton : MonoBehaviour
    {
        private void OnMouseDown()
        {
            GetComponentInParent<RadialMenuScript>().Choose(name);
        }
    }
}
