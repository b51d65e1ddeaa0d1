/*
 * Closes a furniture object found by name, failing only when no object has that name.
 */
using UnityEngine;
using Camelot.Entities;

namespace Camelot.Actions
{
    public class Close : Subaction
    {
        public override string Name { get { return "Close"; } }
        public override int ArgumentCount { get { return 1; } }

        public Close(params string[] args) : base(args) { }

        protected override void OnStart()
        {
            GameObject animObject = GameObject.Find(Arguments[0]);

            if (animObject)
            {
                Furniture animFurniture = animObject.GetComponent<Furniture>();
                if (animFurniture && animFurniture.HasAnimation)
                {
                    // Succeed is passed as the callback, so the step stays running until the close
                    // animation reports back.
                    animFurniture.Close(Succeed);
                }
                else
                {
                    // An object without Furniture or without an animation has nothing to close and
                    // succeeds immediately.
                    Succeed();
                }
            }
            else
            {
                Fail();
            }
        }
    }
}
