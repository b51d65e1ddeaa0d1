/*
 * Tints a character's skin with a color blended from a tone scale of 0 to 10. The tone is clamped
 * and mapped by Lerp onto three segments of the colors list. The result is written to every
 * Body_Skin material on the first Skin* and Naked* objects found under the character. The profile
 * keeps the raw second argument, or the parsed tone when there is none.
 */
using System;
using System.Collections.Generic;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class SetSkinColor : Action
    {
        public string name;

        public int skin;

        public static List<Color> colors = new List<Color>
        {
            new Color(255 / 255f, 240 / 255f, 236 / 255f), // 0
            new Color(255 / 255f, 255 / 255f, 222 / 255f), // 2.6
            new Color(255 / 255f, 180 / 255f, 122 / 255f), // 6.3
            new Color( 80 / 255f,  80 / 255f,  80 / 255f)
        };

        public override string Name => "SetSkinColor";

        public override int ArgumentCount => 1;

        public SetSkinColor(params string[] arguments) : base(arguments)
        {
            name = arguments[0];
            // A missing argument leaves skin at 0, and so does one that does not parse.
            if (arguments.Length > 1 && !int.TryParse(arguments[1], out skin))
            {
                skin = 0;
            }
        }

        private void Set(GameObject character)
        {
            // Clamping keeps the tone inside the 0–10 range that Lerp divides into segments.
            skin = Math.Min(Math.Max(skin, 0), 10);
            Color color = Lerp();
            // Renderer.materials returns this renderer's own material instances, so the tint
            // applies to this character only.
            Material[] materials = character.FindRecursive("Skin*").GetComponent<Renderer>().materials;
            foreach (Material material in materials)
            {
                if (material.name.Contains("Body_Skin"))
                {
                    material.color = color;
                }
            }

            materials = character.FindRecursive("Naked*").GetComponent<Renderer>().materials;
            foreach (Material material in materials)
            {
                if (material.name.Contains("Body_Skin"))
                {
                    material.color = color;
                }
            }
        }

        protected override void OnStart()
        {
            GameObject gameObject = GameObject.Find(Arguments[0]);
            Camelot.Entities.Character character = null;
            if (!gameObject || !(character = gameObject.Character()))
            {
                Fail(); return;
            }
            character.profile.skinColor = Arguments.Length > 1 ? Arguments[1] : skin.ToString();
            Set(gameObject);
            Succeed();
        }

        private Color Lerp()
        {
            float anchor1 = 2.6f;
            float anchor2 = 6.3f;
            // A tone of 0 to 2.6 blends color 0 into color 1, 2.6 to 6.3 blends 1 into 2, and
            // anything above blends 2 into 3. For example, a tone of 4 gives t = (4 − 2.6) / 3.7 ≈
            // 0.38 between colors 1 and 2, and a tone of 10 lands exactly on color 3.
            if (skin < anchor1)
            {
                return Color.Lerp(colors[0], colors[1], skin / anchor1);
            }

            if (skin < anchor2)
            {
                return Color.Lerp(colors[1], colors[2], (skin - anchor1) / (anchor2 - anchor1));
            }

            return Color.Lerp(colors[2], colors[3], (skin - anchor2) / (10f - anchor2));
        }
    }
}
