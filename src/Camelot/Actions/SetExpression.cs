/*
 * Sets a facial expression on a character's Customization component. The expression defaults to
 * Neutral when no second argument is given, and it is reset to Neutral when the action is stopped.
 * The overrides fix the range at min 1 and max 10, with max as the default value, for
 * CharacterSliderVariation.
 */
using Camelot.Entities;
using UnityEngine;

namespace Camelot.Actions
{
    public class SetExpression : CharacterSliderVariation
    {
        public override string Name { get { return "SetExpression"; } }
        protected override int min { get { return 1; } }
        protected override int max { get { return 10; } }
        protected override int defaultValue { get { return max; } }

        private string expression;
        Customization customization;

        public SetExpression(params string[] arguments) : base(arguments)
        {
            if (arguments.Length > 1)
                expression = arguments[1];
            else
                expression = Customization.Expressions.Neutral.ToString();
        }

        protected override void OnStart()
        {
            // The action fails if the object is missing, has no Customization, or the expression
            // is not an exact, case-sensitive Expressions member name.
            GameObject player = GameObject.Find(name);
            if (!player || !(customization = player.GetComponent<Customization>()) ||
                !System.Enum.IsDefined(typeof (Customization.Expressions), expression))
            {
                Fail();
                return;
            }
            customization.Initialize();
            customization.Set(expression);
            Succeed();
        }

        /// <summary>
        /// Only resets when OnStart got far enough to find the component.
        /// </summary>
        protected override void OnStop()
        {
            if (customization)
                customization.Set(Customization.Expressions.Neutral.ToString());
        }
    }
}
