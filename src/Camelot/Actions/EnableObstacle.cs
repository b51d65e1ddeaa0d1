/*
 * Mirror of DisableObstacle: switches a character's NavMesh obstacle on when the action starts and
 * off again in OnStop. A missing object, or one without a Character, is skipped, and OnStart
 * succeeds regardless.
 */
using System;
using Camelot.Api;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable]
    public class EnableObstacle : Action
    {
        public override string Name => "EnableObstacle";

        public override int ArgumentCount => 1;

        public EnableObstacle(params string[] arguments) : base(arguments)
        {

        }

        protected override void OnStart()
        {
            GameObject gameObject = Entities.Place.Find(Arguments[0]);
            if (gameObject)
            {
                Camelot.Entities.Character character = null;
                if (character = gameObject.Character())
                {
                    character.controls.EnableNavMeshObstacle();
                }
            }
            Succeed();
        }

        protected override void OnStop()
        {
            GameObject gameObject = Entities.Place.Find(Arguments[0]);
            if (gameObject)
            {
                Camelot.Entities.Character character = null;
                if (character = gameObject.Character())
                {
                    character.controls.DisableNavMeshObstacle();
                }
            }
        }
    }
}
