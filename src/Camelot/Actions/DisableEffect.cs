/*
 * Removes effects from an entity. With a name argument it destroys the first child of that name
 * under the entity's Overhead anchor, or failing that under its Aura anchor. With no name it
 * destroys every child under the Overhead anchor. It fails when the entity is missing or a named
 * effect is not found. OnStop is empty, so cancelling does not restore anything.
 */
using System.Collections.Generic;
using System.Linq;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class DisableEffect : CreateEffect
    {
        public override string Name { get { return "DisableEffect"; } }
        public override int ArgumentCount { get { return 1; } }

        List<GameObject> effects = new List<GameObject>();
        List<Entity> parents = new List<Entity>();

        public DisableEffect(params string[] args) : base(args)
        {

        }

        protected override void OnStart()
        {
            GameObject entityObject = Place.Find(Arguments[0]);
            string name = null;
            if (Arguments.Length > 1)
                name = Arguments[1];

            entity = entityObject.Entity();
            if (!entity)
            {
                Fail();
                return;
            }
            // The || stops at the first anchor that reports success, so Aura is searched only when
            // Overhead had no match, and never when no name is given.
            if (Remove(entity, name, "Overhead") || Remove(entity, name, "Aura"))
                Succeed();
            else
                Fail();
        }

        /// <summary>
        /// Returns true on the first named match, or true after clearing every child when effect is
        /// null. A name with no match returns false.
        /// </summary>
        private bool Remove(Entity entity, string effect, string tag)
        {
            List<Transform> children = entity.GetEffectPosition(tag).Children().ToList();
            for (int i = 0; i < children.Count; i++)
            {
                if (effect == null || children[i].name.Equals(effect))
                {
                    effects.Add(children[i].gameObject);
                    Object.Destroy(children[i].gameObject);
                    if (effect != null)
                        return true;
                }
            }

            return effect == null;
        }

        protected override void OnStop()
        {

        }
    }
}
