/*
 * Variant of CreateEffect that keeps its effect. Its OnCreate replaces the base version, so the
 * object stays on its anchor with no timed destroy, and every particle system loops until Stop
 * destroys it.
 */
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class EnableEffect : CreateEffect
    {
        public override string Name { get { return "EnableEffect"; } }
        public override int ArgumentCount { get { return 1; } }

        public EnableEffect(params string[] args) : base(args)
        {

        }

        protected override void OnCreate(Transform effectPosition)
        {
            foreach (ParticleSystem ps in effectObject.GetComponentsInChildren<ParticleSystem>())
            {
                ParticleSystem.MainModule main = ps.main;
                main.loop = true;
            }
        }
    }
}
