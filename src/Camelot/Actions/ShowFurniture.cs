/*
 * Shows a named furniture object on start and hides it again if the action is stopped. It fails
 * when the name finds nothing or the object has no Furniture component.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Camelot.Actions
{
    public class ShowFurniture : Action
    {
        public override string Name { get { return "ShowFurniture"; } }

        public override int ArgumentCount { get { return 1; } }

        public ShowFurniture(params string[] args) : base(args)
        {

        }

        protected override void OnStart()
        {
            GameObject entity = Entities.Place.Find(Arguments[0]);
            Furniture furniture = null;
            if (entity && (furniture = entity.GetComponent<Furniture>()))
            {
                furniture.Show();
                Succeed();
            }
            else
                Fail();
        }

        /// <summary>
        /// The undo looks the object up again by name and does nothing if the object or its
        /// Furniture component is gone.
        /// </summary>
        protected override void OnStop()
        {
            GameObject entity = Entities.Place.Find(Arguments[0]);
            Furniture furniture = null;
            if (entity && (furniture = entity.GetComponent<Furniture>()))
            {
                furniture.Hide();
            }
        }
    }
}
