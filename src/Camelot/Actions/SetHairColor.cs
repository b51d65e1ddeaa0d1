/*
 * Sets a character's hair color from a name in hairColors, stores the name in the profile and
 * tints the current hair mesh. Unknown names and missing characters fail. A bald character still
 * gets the name stored but no tint, and SetHairStyle reads it back through GetColor when a style
 * is applied.
 */
using System;
using System.Collections.Generic;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class SetHairColor : Action
    {
        public enum hairColors { Red, Blonde, Black, Brown, Gray }

        /// <summary>
        /// Indexed by the hairColors value, so this list must keep the same order and count as the
        /// enum: Red is 0 and Gray is 4.
        /// </summary>
        internal static List<Color> colors = new List<Color>()
        {
            new Color(200 / 255f, 60 / 255f,  60 / 255f),
            new Color(255 / 255f, 190 / 255f, 60 / 255f),
            Color.black,
            new Color( 95 / 255f,  50 / 255f,   0f),
            Color.gray
        };

        public string name;

        public string hairColor;

        public override string Name => "SetHairColor";

        public override int ArgumentCount => 1;

        public SetHairColor(params string[] arguments) : base(arguments)
        {
            name = arguments[0];
            // A missing or empty second argument falls back to Black.
            if (arguments.Length > 1 && arguments[1].Length > 0)
            {
                hairColor = arguments[1];
            }
            else
            {
                hairColor = hairColors.Black.ToString();
            }
        }

        protected override void OnStart()
        {
            GameObject gameObject = GameObject.Find(Arguments[0]);
            Entities.Character character = null;
            if (!gameObject || !(character = gameObject.Character()))
            {
                Fail(); return;
            }
            // Only a known color is stored in the profile.
            if (Enum.IsDefined(typeof(hairColors), hairColor))
            {
                character.profile.hairColor = hairColor;
                Set(character, (hairColors)Enum.Parse(typeof(hairColors), hairColor));
                Succeed();
            }
            else
            {
                Fail();
            }
        }

        private void Set(Entities.Character character, hairColors newColor)
        {
            if (character.profile.hairStyle != Entities.HairStyles.Bald.ToString())
            {
                Entities.Customization customization = character.GetComponent<Camelot.Entities.Customization>();
                customization.Initialize();
                customization.SetColor(character.profile.hairStyle, colors[(int)newColor]);
            }
        }

        internal static Color GetColor(string hairColor)
        {
            // Enum.Parse throws for a name that is not in hairColors. The "Black" stored by
            // CreateCharacter resolves to index 2, which is Color.black.
            return colors[(int)Enum.Parse(typeof(hairColors), hairColor)];
        }
    }
}
