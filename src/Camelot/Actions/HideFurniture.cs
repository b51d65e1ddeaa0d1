/*
 * Hides a named furniture object on start and shows it again if the action is stopped. It fails
 * when the name finds nothing or the object has no Furniture component.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Camelot.Actions
{
    public class HideFurniture : Action
    {
        public override string Name { get { return "HideFurniture"; } }
        public override int ArgumentCount { get { return 1; } }

        public HideFurniture(params string[] args) : base(args)
        {

        }

        protected override void OnStart()
        {
            GameObject entity = Entities.Place.Find(Arguments[0]);
            Furniture furniture = null;
            if (entity && (furniture = entity.GetComponent<Furniture>()))
            {
                furniture.Hide();
                Succeed();
            }
            else
                Fail();
        }

        /// <summary>
        /// The undo looks the object up again by name rather than keeping a reference, and it does
        /// nothing if the object is gone.
        /// </summary>
        protected override void OnStop()
        {
            GameObject entity = Entities.Place.Find(Arguments[0]);
            Furniture furniture = null;
            if (entity && (furniture = entity.GetComponent<Furniture>()))
            {
                furniture.Show();
            }
        }
    }
}
