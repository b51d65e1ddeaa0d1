/*
 * Drives blend shape weights on every SkinnedMeshRenderer under this object from named sliders
 * whose keyframes come from a CSV. PopulateValues fills sliderBlendValues with one keyframe per
 * row. The distinct slider names, in order of first appearance, give each slider its slot in
 * values. Update also runs in edit mode, and for each slot that differs from previousValues it
 * calls CalculateAndSetBlendValues, which interpolates between that slider's keyframes for each
 * blend shape and writes the weight. Refresh reapplies all sliders at once.
 */
using Camelot.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Camelot.Entities
{
    [ExecuteInEditMode]
    public class CharacterSliders : MonoBehaviour
    {
        /// <summary>
        /// One keyframe: when the slider named sliderName is at sliderValue, blend shape blendShape
        /// takes weight blendValue.
        /// </summary>
        [Serializable]
        public class SliderBlendValue
        {

            public string sliderName;
            public float sliderValue;
            public string blendShape;
            public float blendValue;

            public SliderBlendValue(string sliderName, float sliderValue, string blendShape, float blendValue)
            {
                this.sliderName = sliderName;
                this.sliderValue = sliderValue;
                this.blendShape = blendShape;
                this.blendValue = blendValue;
            }

            /// <summary>
            /// Maps sliderValue to a fraction between the two keyframes' slider values, then lerps
            /// their weights, and Mathf.Lerp clamps the fraction to 0..1. For keyframes (50, 60)
            /// and (100, 100), a slider value of 75 gives a fraction of 0.5 and a weight of 80.
            /// </summary>
            public static float LerpBlendValue(SliderBlendValue a, SliderBlendValue b, float sliderValue)
            {
                float sliderWeight = (sliderValue - a.sliderValue) / (b.sliderValue - a.sliderValue);
                return Mathf.Lerp(a.blendValue, b.blendValue, sliderWeight);
            }
        }

        /// <summary>
        /// Built anew on each access, so every ElementAt and Count call below rescans the whole
        /// keyframe list.
        /// </summary>
        public IEnumerable<string> sliders
        {
            get
            {
                return sliderBlendValues
                        .Select(keyframe => keyframe.sliderName)
                        .Distinct();
            }
        }
        public string path = "Assets/Models/Characters/BlendSliders.csv";
        public List<SliderBlendValue> sliderBlendValues = new List<SliderBlendValue>();

        /// <summary>
        /// Slot i holds the value of the i-th name in sliders, and previousValues keeps the last
        /// applied value so Update can detect edits.
        /// </summary>
        public float[] values = new float[100];
        [HideInInspector]
        public float[] previousValues = new float[100];

        void Update()
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != previousValues[i])
                {
                    previousValues[i] = values[i];
                    CalculateAndSetBlendValues(sliders.ElementAt(i), values[i]);
                }

            }
        }

        public void CalculateAndSetBlendValues(string slider, float sliderValue)
        {
            // Finds the slider's position in sliders so the value is stored in the matching slot
            // of values.
            int sliderIndex = 0;
            for (int i = 0; i < sliders.Count(); i++)
            {
                if (sliders.ElementAt(i)==slider)
                {
                    sliderIndex = i;
                }
            }
            values[sliderIndex] = sliderValue;

            List<string> blendShapesForSlider = sliderBlendValues
                                            .Where(keyFrame => keyFrame.sliderName == slider)
                                            .Select(keyFrame => keyFrame.blendShape)
                                            .Distinct()
                                            .ToList();

            foreach (string blendShape in blendShapesForSlider)
            {
                // Each distinct blend shape is tried on every skinned mesh under this object, and
                // meshes that lack it are skipped below.
                foreach (SkinnedMeshRenderer renderer in this.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    int blendIndex = renderer.sharedMesh.GetBlendShapeIndex(blendShape);

                    //  Really rough solution to CC blend shapes renaming for G3, IF CC actually
                    //  decides to rename blend shapes for G3 I dunno why they would
                    if (blendShape.Contains("__") && blendShape.Contains("Genesis3"))
                    {
                        // Takes the part after the last "__" and uses the first mesh shape whose
                        // name contains it, even if an exact match was already found.
                        // PopulateValues turned dots from the CSV into "__", so "A.B" is looked up
                        // as "B".
                        string[] nameParts = blendShape.Split(new string[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
                        string lookupName = nameParts[nameParts.Length - 1];
                        for (int i = 0; i < renderer.sharedMesh.blendShapeCount; i++)
                        {
                            if (renderer.sharedMesh.GetBlendShapeName(i).Contains(lookupName))
                            {
                                blendIndex = i;
                                break;
                            }
                        }
                    }

                    if (blendIndex < 0)
                    {
                        continue;
                    }

                    //  So I know, for geometry shapes all blend shapes used only have 1 key,
                    //  but for other types there will be 2 to 3 key frames specificed per shape
                    //  continuing weighting system from CC4, so I just do generic blending based on
                    //  each key frame. Also less chance for bugs.

                    SliderBlendValue[] keyframes = sliderBlendValues
                                                    .Where(keyFrame => keyFrame.sliderName == slider && keyFrame.blendShape == blendShape)
                                                    .OrderBy(keyFrame => keyFrame.sliderValue)
                                                    .ToArray();


                    // The keyframes for this slider and shape are walked in slider order. A value
                    // at or below the first keyframe gives its weight, a value between two
                    // neighbours is lerped, and past the last keyframe the final weight holds.
                    // With keyframes at 0, 50 and 100, a slider value of 120 matches no interval
                    // and ends at the weight of the 100 keyframe. A single keyframe always gives
                    // its own weight.
                    float weight = 0f;
                    for (int i = 0; i < keyframes.Length; i++)
                    {
                        //  End State
                        if (i+1 >= keyframes.Length)
                        {
                            weight = keyframes[i].blendValue;
                        }
                        else
                        {
                            // Only the first keyframe clamps values below it, and break stops the
                            // loop before the end-state branch can overwrite the weight.
                            if (i == 0 && sliderValue <= keyframes[i].sliderValue)
                            {
                                weight = keyframes[i].blendValue;
                                break;
                            }
                            else if (keyframes[i].sliderValue <= sliderValue && sliderValue <= keyframes[i + 1].sliderValue)
                            {
                                weight = SliderBlendValue.LerpBlendValue(keyframes[i], keyframes[i + 1], sliderValue);
                                break;
                            }
                        }
                    }
                    renderer.SetBlendShapeWeight(blendIndex, weight);
                }
            }
        }

        /// <summary>
        /// Rebuilds the keyframes from the CSV at path with columns slider name, slider value,
        /// blend shape and weight. Numbers are read with the invariant culture, so a dot is always
        /// the decimal point. Fields are split on commas only, so no field can contain a comma.
        /// </summary>
        public void PopulateValues()
        {
            sliderBlendValues.Clear();

            string[] lines = File.ReadAllLines(path);
            foreach (string line in lines)
            {
                // Any line whose text equals the first line is skipped, which leaves out the
                // header row, and the file is read again for each line.
                if (line == File.ReadAllLines(path)[0])
                {
                    continue;
                }

                string[] fields = line.Split(',');
                string slider = fields[0];
                float sliderValue = Convert.ToSingle(fields[1], CultureInfo.InvariantCulture);
                // Dots become "__", the form CalculateAndSetBlendValues looks for on the meshes.
                string blendShape = fields[2].Replace(".", "__");
                float blendValue = Convert.ToSingle(fields[3], CultureInfo.InvariantCulture);

                sliderBlendValues.Add(new SliderBlendValue(slider, sliderValue, blendShape, blendValue));
            }
        }

        /// <summary>
        /// Reapplies every slider from its slot in values, indexed by its position in sliders,
        /// without waiting for Update to see a change.
        /// </summary>
        public void Refresh()
        {
            for (int i = 0; i < sliders.Count(); i++)
            {
                CalculateAndSetBlendValues(sliders.ElementAt(i), values[i]);
            }
        }
    }
}
