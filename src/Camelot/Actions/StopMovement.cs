/*
 * Turns on a character's nav mesh obstacle and succeeds immediately.
 */
using System;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    [Serializable]
    public class StopMovement: Action
    {
        public override string Name { get { return "StopMovement"; } }
        public override int ArgumentCount { get { return 1; } }

        private Character character;

        /// <summary>
        /// The character is resolved with GameObject.Find when the action is built, not when it
        /// starts, so it must exist at construction.
        /// </summary>
        public StopMovement(params string[] arguments) : base(arguments)
        {
            character = GameObject.Find(arguments[0])?.Character();
        }

        protected override void OnStart()
        {
            character.controls.EnableNavMeshObstacle();
            Succeed();
        }
    }
}
