/*
 * Turns off a character's NavMesh obstacle when the action starts and turns it back on in OnStop.
 * Both steps do nothing when the name is not found or the object has no Character, and OnStart
 * succeeds in every case.
 */
using System;
using Camelot.Api;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable]
    public class DisableObstacle : Action
    {
        public override string Name => "DisableObstacle";

        public override int ArgumentCount => 1;

        public DisableObstacle(params string[] arguments) : base(arguments)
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
                    character.controls.DisableNavMeshObstacle();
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
                    character.controls.EnableNavMeshObstacle();
                }
            }
        }
    }
}
