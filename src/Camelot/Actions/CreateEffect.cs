/*
 * Spawns a particle effect prefab at an anchor on an entity. The arguments are the entity name,
 * then optionally an effect name and a duration in seconds. OnStart parses them and calls Create,
 * which instantiates the prefab under the anchor chosen by the prefab's tag, lets OnCreate adjust
 * it, plays it and succeeds. By default the effect is detached and destroyed after the duration,
 * and subclasses override OnCreate and OnStop to change that.
 */
using Assets.Scripts.Entities;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class CreateEffect : Action
    {
        public override string Name { get { return "CreateEffect"; } }
        public override int ArgumentCount { get { return 1; } }

        protected GameObject effectObject;
        protected Entity entity;

        /// <summary>
        /// Lifetime in seconds used by the default OnCreate. A parsed argument replaces it.
        /// </summary>
        private float duration = 2f;

        public CreateEffect(params string[] args) : base(args)
        {

        }

        protected override void OnStart()
        {
            GameObject entityObject = Place.Find(Arguments[0]);

            if (entityObject && (this.entity = entityObject.Entity()))
            {
                // Without an effect argument the diamond effect is used.
                Effects effect = Effects.diamond;
                // With three or more arguments, the lowercased effect name must match an Effects
                // member and the duration must parse, e.g. (Tom, diamond, 5) plays diamond for 5
                // seconds.
                if (Arguments.Length > 2)
                {
                    if (!float.TryParse(Arguments[2], out duration) ||
                        !System.Enum.IsDefined(typeof(Effects), Arguments[1].ToLower()))
                    {
                        Fail();
                        return;
                    }
                    effect = (Effects) System.Enum.Parse(typeof (Effects), Arguments[1].ToLower());
                }
                else if (Arguments.Length > 1)
                {
                    // With two arguments, the second is tried first as an effect name and then as
                    // a duration, so (Tom, 3) gives diamond for 3 seconds.
                    if (System.Enum.IsDefined(typeof(Effects), Arguments[1].ToLower()))
                        effect = (Effects) System.Enum.Parse(typeof (Effects), Arguments[1].ToLower());
                    else if (!float.TryParse(Arguments[1], out duration))
                    {
                        Fail();
                        return;
                    }
                }

                Create(effect.ToString());
            }
            else
                Fail();
        }

        protected void Create(string effect)
        {
            GameObject prefab = PrefabManager.Get(effect);
            // The prefab's tag picks which anchor on the entity hosts the effect.
            Transform effectPosition = entity.GetEffectPosition(prefab.tag);
            effectObject = Object.Instantiate(prefab, effectPosition);
            effectObject.name = effect;
            // Parented to the anchor with a zeroed local position, so the effect sits exactly on
            // the anchor.
            effectObject.transform.localPosition = Vector3.zero;
            OnCreate(effectPosition);
            effectObject.GetComponent<ParticleSystem>().Play();
            // Succeed throws unless the action is running, so Create checks the status first.
            if (Status == Status.Running)
                Succeed();
        }

        protected virtual void OnCreate(Transform effectPosition)
        {
            // Unparenting leaves the effect at the anchor's world position instead of following
            // it, and the timed Destroy removes it after duration seconds.
            effectObject.transform.parent = null;
            Object.Destroy(effectObject, duration);
        }

        /// <summary>
        /// Cancelling removes the spawned object immediately.
        /// </summary>
        protected override void OnStop()
        {
            Object.Destroy(effectObject);
        }
    }
}
