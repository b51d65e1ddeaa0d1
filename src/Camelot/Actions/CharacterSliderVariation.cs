/*
 * Base for actions that set one blend slider on a named character from an integer clamped to a
 * range. Subclasses supply Name, whose text without "Set" becomes the slider name, plus the min
 * and max bounds. OnStart fails only when no object has the given name.
 */
using System;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public abstract class CharacterSliderVariation : Action
    {
        protected string name;
        protected int value;
        protected string sliderName;
        protected abstract int min { get; }
        protected abstract int max { get; }

        public override int ArgumentCount => 1;
        protected virtual int defaultValue => min;
        protected virtual bool AdjustmentRequired() => true;

        public CharacterSliderVariation(params string[] arguments) : base(arguments)
        {
            sliderName = Name.Replace("Set", string.Empty);
            name = arguments[0];
            value = defaultValue;
            // The value comes from the second argument, or from the third when the second does not
            // parse. int.TryParse writes 0 on failure, so an unparsable second argument with no
            // third leaves 0 rather than defaultValue.
            if (arguments.Length > 1 && !int.TryParse(arguments[1], out value) && arguments.Length > 2)
            {
                int.TryParse(arguments[2], out value);
            }
        }

        protected override void OnStart()
        {
            GameObject gameObject = GameObject.Find(name);
            if (!gameObject)
            {
                Fail();
                return;
            }
            SetCharacterSlider(gameObject);
            Succeed();
        }

        private void SetCharacterSlider(GameObject character)
        {
            value = Math.Min(Math.Max(value, min), max);

            if (AdjustmentRequired())
            {
                // Rescales the clamped value to 0–100. With min 0 and max 10, a value of 4 gives 4
                // × 10 = 40; with min -50 and max 50, 0 becomes 50.
                double adjustment = 100d / (max - min);
                value = (int)(0d + ((value - min) * adjustment));
            }
            character.GetComponentInChildren<Entities.CharacterSliders>().CalculateAndSetBlendValues(sliderName, value);
        }
    }
}
