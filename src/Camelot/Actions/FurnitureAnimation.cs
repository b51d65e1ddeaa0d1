/*
 * Plays the open or close animation of a furniture object found by name. It succeeds when the
 * animation calls back, and plays the opposite animation if the step is stopped.
 */
using UnityEngine;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    public class FurnitureAnimation : Subaction
    {
        private Furniture furniture;

        public override string Name { get { return "FurnitureAnimation"; } }
        public override int ArgumentCount { get { return 1; } }

        public enum Animation
        {
            Open,
            Close
        }


        /// <summary>
        /// The animation kind is stored as the second argument string, which OnStart and OnStop
        /// compare against "Open".
        /// </summary>
        public FurnitureAnimation(string name, Animation animationType = Animation.Open) : base(name, animationType.ToString()) { }

        protected override void OnStart()
        {
            GameObject animObject = GameObject.Find(Arguments[0]);

            if (animObject)
            {
                furniture = animObject.GetComponent<Furniture>();
                if (furniture && furniture.HasAnimation)
                {
                    // Any second argument other than "Open" plays the close animation.
                    if (Arguments[1] == Animation.Open.ToString())
                    {
                        furniture.Open(Succeed);
                    }
                    else
                    {
                        furniture.Close(Succeed);
                    }
                }
                else
                {
                    // With no Furniture component or no animation there is nothing to play, so
                    // success is immediate.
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
            // Stopping reverses the chosen animation with no callback, since the step is no longer
            // waiting on it.
            if (Arguments[1] == Animation.Open.ToString())
            {
                furniture.Close(null);
            }
            else
            {
                furniture.Open(null);
            }
        }
    }
}
