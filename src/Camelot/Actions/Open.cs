/*
 * Opens a furniture object found by name, succeeding when its open animation calls back, or
 * immediately if there is nothing to animate. It fails only when no object has that name.
 */
using UnityEngine;
using Camelot.Entities;

namespace Camelot.Actions
{
    public class Open : Subaction
    {
        public override string Name { get { return "Open"; } }
        public override int ArgumentCount { get { return 1; } }

        public Open(params string[] arguments) : base(arguments) { }

        protected override void OnStart()
        {
            GameObject animObject = GameObject.Find(Arguments[0]);

            if (animObject)
            {
                Furniture animFurniture = animObject.GetComponent<Furniture>();
                if (animFurniture && animFurniture.HasAnimation)
                {
                    // Succeed is the animation's callback, so the step stays running until the
                    // opening finishes.
                    animFurniture.Open(Succeed);
                }
                else
                {
                    Succeed();
                }
            }
            else
            {
                Fail();
            }
        }

        protected override void OnStop()
        {
            // Stopping looks the object up again and closes it with no callback, undoing the
            // opening.
            GameObject animObject = GameObject.Find(Arguments[0]);

            if (animObject)
            {
                Furniture animFurniture = animObject.GetComponent<Furniture>();
                if (animFurniture && animFurniture.HasAnimation)
                {
                    animFurniture.Close(null);
                }
            }
        }
    }
}
