/*
 * Groups this object's direct children by name into outfits, hairstyles and objects that carry
 * facial blend shapes, then shows, hides, colours or sets expressions on those groups. Initialize
 * must run before Show, Hide, SetColor, Set or OutfitExists. Until then the dictionaries and list
 * are empty, so those calls do nothing or report false. Init supplies the outfit names and the
 * name fragment each one matches, and hairstyles are keyed by the HairStyles enum names. The skin
 * reference is used by the Naked outfit, which hides the skin while it is shown.
 */
using System;
using System.Collections.Generic;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Entities
{
    [Serializable]
    public class Customization : MonoBehaviour
    {
        /// <summary>
        /// Set uses each member's integer value as a blend shape index, so the first seven blend
        /// shapes on each mesh must follow this order. Neutral is never applied as a shape.
        /// </summary>
        public enum Expressions
        {
            Angry,
            Disgusted,
            Scared,
            Happy,
            Sad,
            Asleep,
            Surprised,
            Neutral
        }

        /// <summary>
        /// Keys are outfit or hairstyle names, and each list holds every child whose name matched,
        /// so one child may sit in several lists.
        /// </summary>
        private Dictionary<string, List<GameObject>> hairstyles = new Dictionary<string, List<GameObject>>();
        private Dictionary<string, List<GameObject>> outfits = new Dictionary<string, List<GameObject>>();
        private List<GameObject> blendshapeObjects = new List<GameObject>();

        private bool initialized;

        [SerializeField]
        private GameObject skin;

        /// <summary>
        /// Refreshes the skin reference in the editor on each validation through FindRecursive with
        /// the pattern "Skin*".
        /// </summary>
        private void OnValidate()
        {
            skin = gameObject.FindRecursive("Skin*");
        }

        public void Initialize()
        {
            // The flag makes repeat calls harmless, since without it the Dictionary.Add calls
            // would throw on keys that already exist.
            if (!initialized)
            {
                var map = Init();
                //esablish dictionaries
                foreach (var hairstyle in Enum.GetValues(typeof(HairStyles)))
                {
                    hairstyles.Add(hairstyle.ToString(), new List<GameObject>());
                }

                foreach (var outfit in map.Keys)
                {
                    outfits.Add(outfit, new List<GameObject>());
                }

                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform child = transform.GetChild(i);
                    // A child joins every outfit whose fragment its name contains. Warlock and
                    // Witch share the fragment "Warlock", so the same objects serve both outfits.
                    if (child.name.StartsWith("Outfit"))
                    {
                        foreach (var outfit in outfits.Keys)
                        {
                            if (child.name.Contains(map[outfit]))
                            {
                                outfits[outfit].Add(child.gameObject);
                            }
                        }
                    }

                    if (child.name.StartsWith("Hair"))
                    {
                        foreach (var hairstyle in hairstyles.Keys)
                        {
                            if (child.name.Contains(hairstyle))
                            {
                                hairstyles[hairstyle].Add(child.gameObject);
                            }
                        }
                    }

                    // Because && binds tighter than ||, the Underwear exclusion applies only to
                    // names containing Naked. Moustache, beard, skin and hood children are taken
                    // without that check.
                    if (child.name.Contains("Moustache") || child.name.Contains("Beard") || child.name.Contains("Skin") || child.name.Contains("Thief_Hood") || child.name.Contains("Naked") && !child.name.Contains("Underwear"))
                    {
                        blendshapeObjects.Add(child.gameObject);
                    }
                }

                initialized = true;
            }
        }

        /// <summary>
        /// Zeroes every blend shape on each collected object. Unless the expression is Neutral, it
        /// then sets the shape whose index is the expression's enum value to 100; for example,
        /// Happy is 3. Enum.Parse throws for a name that is not an Expressions member.
        /// </summary>
        internal void Set(string expression)
        {
            int blendValue = 100;
            foreach (var blendshapeObject in blendshapeObjects)
            {
                SkinnedMeshRenderer skinnedMeshRenderer = blendshapeObject.GetComponent<SkinnedMeshRenderer>();

                // disable all other blendshapes for skin, including the ugly baldness one
                for (int i = 0; i < skinnedMeshRenderer.sharedMesh.blendShapeCount; i++)
                {
                    skinnedMeshRenderer.SetBlendShapeWeight(i, 0);
                }

                //exit if neutral
                if (expression == Expressions.Neutral.ToString())
                {
                    continue;
                }

                int blendshapeNumber = (int)Enum.Parse(typeof(Expressions), expression);
                skinnedMeshRenderer.SetBlendShapeWeight(blendshapeNumber, blendValue);
                if (expression == Expressions.Scared.ToString())
                {
                    // Scared also adds Sad at half weight (50).
                    blendshapeNumber = (int)Expressions.Sad;
                    skinnedMeshRenderer.SetBlendShapeWeight(blendshapeNumber, blendValue / 2);
                }
            }
        }

        /// <summary>
        /// Only meaningful after Initialize, since before it every name gives false.
        /// </summary>
        internal bool OutfitExists(string outfit)
        {
            return outfits.ContainsKey(outfit);
        }

        /// <summary>
        /// Maps each Outfits enum name to the fragment searched for in child names. The Add calls
        /// throw on a repeated key, so each enum member may appear only once.
        /// </summary>
        private Dictionary<string, string> Init()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add(Outfits.Beggar.ToString(), "Beggar");
            map.Add(Outfits.Peasant.ToString(), "Casual");
            map.Add(Outfits.HeavyArmour.ToString(), "Fighter_Heavy");
            map.Add(Outfits.LightArmour.ToString(), "Fighter_Light");
            map.Add(Outfits.Naked.ToString(), "Naked");
            map.Add(Outfits.Noble.ToString(), "Noble");
            map.Add(Outfits.Merchant.ToString(), "Merchant");
            map.Add(Outfits.Priest.ToString(), "Priest");
            map.Add(Outfits.Queen.ToString(), "Queen");
            map.Add(Outfits.Bandit.ToString(), "Thief");
            map.Add(Outfits.King.ToString(), "King");
            map.Add(Outfits.Warlock.ToString(), "Warlock");
            map.Add(Outfits.Witch.ToString(), "Warlock");
            return map;
        }

        /// <summary>
        /// Outfit names are checked first, so a name that is both an outfit and a hairstyle only
        /// affects the outfit, and unknown names are ignored. Showing Naked hides the skin object,
        /// and Hide undoes that.
        /// </summary>
        public void Show(string name)
        {
            if (outfits.ContainsKey(name))
            {
                if (name.Equals(Outfits.Naked.ToString()))
                {
                    skin.SetActive(false);
                }

                foreach (var outfit in outfits[name])
                {
                    outfit.SetActive(true);
                }
            }
            else if (hairstyles.ContainsKey(name))
            {
                foreach (var hairstyle in hairstyles[name])
                {
                    hairstyle.SetActive(true);
                }
            }
        }

        /// <summary>
        /// With mainOnly set, only hairstyle objects whose names end in "Hair" are hidden and the
        /// rest of the style stays visible. Outfits ignore the flag.
        /// </summary>
        public void Hide(string name, bool mainOnly = false)
        {
            if (outfits.ContainsKey(name))
            {
                if (name.Equals(Outfits.Naked.ToString()))
                {
                    skin.SetActive(true);
                }

                foreach (var outfit in outfits[name])
                {
                    outfit.SetActive(false);
                }
            }
            else if (hairstyles.ContainsKey(name))
            {
                foreach (var hairstyle in hairstyles[name])
                {
                    if (hairstyle.name.EndsWith("Hair") || !mainOnly)
                    {
                        hairstyle.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Only hairstyles can be coloured, so outfit names or unknown names change nothing.
        /// </summary>
        public void SetColor(string name, Color color)
        {
            if (hairstyles.ContainsKey(name))
            {
                foreach (var hairstyle in hairstyles[name])
                {
                    Renderer rend = hairstyle.GetComponent<Renderer>();
                    // The renderer's own copy of its material, made once, takes the colour, so the
                    // change does not reach the shared original.
                    Material material = rend.material;
                    material.color = color;
                    rend.material = material;
                }
            }
        }
    }
}
