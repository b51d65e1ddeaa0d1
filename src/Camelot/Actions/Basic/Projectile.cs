using System;
using UnityEngine;
using Camelot.Actions;
using Camelot.Extensions;
using Camelot.Entities;

namespace Camelot.Actions.Basic
{
    /// <summary>
    /// An action which fires a projectile from one character to another.
    /// </summary>
    public class Projectile : Action
    {
        /// <summary>
        /// Defines the supported projectile effects.
        /// </summary>
        public enum Projectiles
        {
            /// <summary>
            /// A fireball.
            /// </summary>
            Fireball,
            Fireball1
        }

        /// <summary>
        /// Gets the name of this action, i.e, the first token.
        /// </summary>
        public override string Name { get { return "Projectile"; } }

        private AnimationCurveInstance curve;
        private GameObject projectile;
        private GameObject source, target;

        /// <summary>
        /// Seconds since the first update; with speed 1 the curve is sampled directly in seconds.
        /// </summary>
        private float t ;
        private const float speed = 1.0f;
        /// <summary>
        /// Lifts both ends of the path, e.g. a character at y 0 gives a path height of 1.13.
        /// </summary>
        private const float originY = 1.13f;

        /// <summary>
        /// Defines a new instance of <see cref="Projectile"/>.
        /// </summary>
        /// <param name="args">The console token arguments representing the
        /// character name, the target name and optionally the projectile effect.</param>
        public Projectile(params string[] args) : base(args) { }

        /// <summary>
        /// Gets the amount of arguments this action has.
        /// </summary>
        public override int ArgumentCount { get { return 2; } }

        /// <summary>
        /// Invoked when our same-name-sake <see cref="Actions.Action"/>
        /// starts.
        /// </summary>
        protected override void OnStart()
        {
            source = Place.Find(Arguments[0]);
            if (source)
            {

                // The target is searched relative to the source's current place.
                target = Place.Find(Arguments[1], source.CurrentPlace());
                if (target)
                {
                    Projectiles projectileEffect;
                    // An unrecognized third argument leaves the default value, Fireball.
                    if (Arguments.Length > 2)
                        Enum.TryParse(Arguments[2], out projectileEffect);
                    else projectileEffect = Projectiles.Fireball;
                    this.projectile = CreateProjectile(projectileEffect);
                    return;
                }
            }

            Fail();
        }

        private GameObject CreateProjectile(Projectiles projectileEffect)
        {
            // The prefab name must equal the enum member name.
            var instance = GameObject.Instantiate(PrefabManager.Get(projectileEffect.ToString()));
            instance.transform.position = source.transform.position;
            instance.transform.rotation = source.transform.rotation;
            curve = instance.GetComponent<AnimationCurveInstance>();

            return instance;
        }

        /// <summary>
        /// Invoked repeatedly while our sake <see cref="Actions.Action"/> 
        /// is running.
        /// </summary>
        protected override void OnUpdate()
        {
            // Adjust the projectile position to begin at the head/chest
            // of the character.

            if (Status == Status.Running && projectile)
            {
                // Have we reached the end?
                if (target && projectile.transform.position == Adjust(target.transform.position))
                {
                    // Unity's Vector3 == is approximate, and Lerp clamps to [0,1], so arrival
                    // needs the curve to reach 1 or more.
                    Succeed();
                    return;
                }

                // If source or target is destroyed mid-flight, the action fails.
                if (source && target && projectile)
                {
                    t += Time.deltaTime ;

                    float distance = t  * speed;

                    // Both endpoints are read every frame, so the path follows characters that
                    // move.
                    projectile.transform.position = Vector3.Lerp(Adjust(source.transform.position),
                        Adjust(target.transform.position), curve.Evaluate(distance));
                }
                else
                {
                    Fail();
                }
            }
        }

        private Vector3 Adjust(Vector3 v)
        {
            return new Vector3(v.x, v.y + originY, v.z);
        }

        /// <summary>
        /// Invoked when this action succeeds.
        /// </summary>
        protected override void OnSucceed()
        {
            if (projectile)
                GameObject.Destroy(projectile);
        }
        /// <summary>
        /// Invoked when this action fails.
        /// </summary>
        protected override void OnFail()
        {
            if (projectile)
                GameObject.Destroy(projectile);
        }

        /// <summary>
        /// Invoked when it is requested to stop the action.
        /// </summary>
        protected override void OnStop()
        {
            // Every way of ending destroys the projectile, so no instance is left in the scene.
            if (projectile)
                GameObject.Destroy(projectile);
        }
    }
}
