/*
 * Replaces a character's hair mesh with a style from HairStyles, then reapplies the color and any
 * covering by the outfit. A missing or empty second argument selects Bald, while unknown names and
 * missing characters fail. Set hides the old style, records and shows the new one, and colors it
 * from the profile's hairColor. It then hides the new style again when the outfit covers hair.
 */
using System;
using System.Collections.Generic;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class SetHairStyle : Action
    {
        public string characterName;

        public string hairStyleName;

        public override string Name => "SetHairStyle";

        public override int ArgumentCount => 1;

        public SetHairStyle(params string[] arguments) : base(arguments)
        {
            characterName = arguments[0];
            if (arguments.Length > 1 && arguments[1].Length > 0)
            {
                hairStyleName = arguments[1];
            }
            else
            {
                hairStyleName = HairStyles.Bald.ToString();
            }
        }

        private GameObject CreateHair(Entities.Character character)
        {
            return null;
        }

        protected override void OnStart()
        {
            GameObject gameObject = GameObject.Find(Arguments[0]);
            Entities.Character character = null;
            if (!gameObject || !(character = gameObject.Character()))
            {
                Fail(); return;
            }

            if (Enum.IsDefined(typeof(HairStyles), hairStyleName))
            {
                Set(character, (HairStyles)Enum.Parse(typeof(HairStyles), hairStyleName));
                Succeed();
            }
            else
            {
                Fail();
            }
        }

        private void Set(Entities.Character character, HairStyles hairStyle)
        {
            Entities.Customization customization = character.GetComponent<Camelot.Entities.Customization>();
            customization.Initialize();
            List<string> coveringOutfits = new List<string>();
            coveringOutfits.Add("heavyarmour");
            coveringOutfits.Add("priest");
            coveringOutfits.Add("warlock");
            coveringOutfits.Add("witch");
            coveringOutfits.Add("bandit");
            // Bald has no mesh to hide, so the old style is hidden only when it was something
            // else.
            if (character.profile.hairStyle != HairStyles.Bald.ToString())
            {
                customization.Hide(character.profile.hairStyle, false);
            }
            character.profile.hairStyle = hairStyle.ToString();
            customization.Show(hairStyle.ToString());
            // GetColor parses the color name stored in the profile, for example "Black" from
            // CreateCharacter, and applies it to the new style.
            SetColor(character, SetHairColor.GetColor(character.profile.hairColor));
            // A covering outfit hides the new hair again right after it is shown.
            if (hairStyle != HairStyles.Bald && coveringOutfits.Contains(character.profile.outfit.ToLower()))
            {
                // As in ChangeClothing, the second Hide argument is false only for the Bandit
                // outfit.
                customization.Hide(hairStyle.ToString(), !character.profile.outfit.Equals(Outfits.Bandit.ToString()));
            }
        }

        private void SetColor(Entities.Character character, Color newColor)
        {
            Entities.Customization customization = character.GetComponent<Camelot.Entities.Customization>();
            customization.Initialize();
            customization.SetColor(character.profile.hairStyle, newColor);
        }
    }
}
