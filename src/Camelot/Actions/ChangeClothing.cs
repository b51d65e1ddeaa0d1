/*
 * Switches a named character's outfit and hides or shows its hair to match. OnStart finds the
 * object by its first argument and needs a Character on it and an outfit that its Customization
 * knows; otherwise it fails. When the character is not bald, hair is hidden for covering outfits
 * and shown for all others. The previous outfit is then hidden, the profile updated and the new
 * outfit shown, in that order, so the profile names the outfit that was last shown.
 */
using System;
using System.Collections.Generic;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class ChangeClothing : Action
    {
        public string name;

        private Entities.Character character;

        /// <summary>
        /// Without a second argument the outfit stays Naked, so a call with one argument undresses
        /// the character.
        /// </summary>
        public string outfit = Camelot.Entities.Outfits.Naked.ToString();

        public override string Name => "ChangeClothing";

        public override int ArgumentCount => 1;

        public ChangeClothing(params string[] arguments) : base(arguments)
        {
            name = arguments[0];
            if (arguments.Length > 1)
            {
                outfit = arguments[1];
            }
        }

        protected override void OnStart()
        {
            GameObject target = GameObject.Find(Arguments[0]);
            if (target)
            {
                if (character = target.Character())
                {
                    Entities.Customization customization = character.GetComponent<Camelot.Entities.Customization>();
                    // Initialize runs before any lookup, so OutfitExists, Hide and Show all act on
                    // a prepared Customization.
                    customization.Initialize();
                    if (customization.OutfitExists(outfit))
                    {
                        // Outfits in this coveringOutfits cover the hair; they are compared in lower case.
                        List<string> coveringOutfits = new List<string>();
                        coveringOutfits.Add("heavyarmour");
                        coveringOutfits.Add("priest");
                        coveringOutfits.Add("warlock");
                        coveringOutfits.Add("witch");
                        coveringOutfits.Add("bandit");
                        if (character.profile.hairStyle != Camelot.Entities.HairStyles.Bald.ToString())
                        {
                            if (coveringOutfits.Contains(outfit.ToLower()))
                            {
                                // The second Hide argument is false only for an exact match with
                                // the Bandit name and true for the other covering outfits. This
                                // comparison is case-sensitive, unlike the list check above.
                                customization.Hide(character.profile.hairStyle, !outfit.Equals(Camelot.Entities.Outfits.Bandit.ToString()));
                            }
                            else
                            {
                                customization.Show(character.profile.hairStyle);
                            }
                        }
                        // The old outfit is hidden before the profile is overwritten, because its
                        // name is only held there.
                        customization.Hide(character.profile.outfit, false);
                        character.profile.outfit = outfit;
                        customization.Show(character.profile.outfit);
                        Succeed();
                    }
                    else
                    {
                        Fail();
                    }
                }
                else
                    Fail();
            }
            else
                Fail();
        }
    }
}
