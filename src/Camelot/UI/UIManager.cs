using UnityEngine;

namespace Camelot.UI
{
    /// <summary>
    /// The UI canvas. When it wakes it makes its children (the fade screen, the dialog, the item
    /// list, the narration and the radial menu) reachable through its statics, for the actions.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public static UIManager uiManager;

        public static DialogueScript dialog;

        public static ListScript list;

        /// <summary>
        /// Holds the "Parchment/Text" child with the narration's text.
        /// </summary>
        public static GameObject narration;

        /// <summary>
        /// Its child 0 has the Image whose colour the fades run.
        /// </summary>
        public static GameObject fadeScreen;

        public static RadialMenuScript menu;

        /// <summary>
        /// The day skybox, also the material of the forest renderers by day.
        /// </summary>
        public Material dayForest;

        public Material nightForest;

        public Material nightSky;

        public GameObject DayLight;

        public GameObject NightLight;

        /// <summary>
        /// The children are found whether shown or hidden.
        /// </summary>
        private void Awake()
        {
            uiManager = this;
            dialog = GetComponentInChildren<DialogueScript>(true);
            list = GetComponentInChildren<ListScript>(true);
            menu = GetComponentInChildren<RadialMenuScript>(true);
            fadeScreen = transform.Find("FadeScreen").gameObject;
            narration = transform.Find("Narration").gameObject;
        }
    }
}
