/*
 * Renders an entity's focus view on demand: Render stores the target texture and renders, while
 * the pre-cull and post-render hooks adjust and then clear focus on the parent entity around that
 * render.
 */
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Entities
{
    public class FocusCamera : MonoBehaviour
    {
        public RenderTexture render;

        private void OnPreCull()
        {
            gameObject.GetComponentInParent<Entity>().gameObject.AdjustFocus(render, false);
        }

        private void OnPostRender()
        {
            gameObject.GetComponentInParent<Entity>().gameObject.ClearFocus();
        }

        internal void Render(RenderTexture render)
        {
            this.render = render;
            GetComponent<Camera>().Render();
        }
    }
}
