// Part of the stand-in for the Unity engine: the UI components (namespace UnityEngine.UI), which
// hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Dropdown : MonoBehaviour
    {
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get; set; }

        public class OptionData
        {
            public OptionData(string text) { this.text = text; }

            public string text { get; set; }
        }
    }
}
