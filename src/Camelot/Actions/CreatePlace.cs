/*
 * Instantiates a place prefab, shifts it along x so that places do not overlap, and prefixes the
 * names of the objects inside it with the place name. Each new place lands 300 units further along
 * than the one before it: 300, then 600, then 900.
 */
using System;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class CreatePlace : Action
    {
        public string name;

        public string prefab;

        private const int UNITS = 300;

        /// <summary>
        /// Static, so every CreatePlace shares it. It is incremented once per created place and
        /// never reset here.
        /// </summary>
        private static int locations = 1;

        public override string Name => "CreatePlace";

        public override int ArgumentCount => 2;

        public CreatePlace(params string[] arguments) : base(arguments)
        {
            name = arguments[0];
            prefab = arguments[1];
        }

        protected override void OnStart()
        {
            GameObject gameObject = null;
            if ((gameObject = PrefabManager.Get(prefab)) == null)
            {
                Fail(); return;
            }
            Create(gameObject);
            Succeed();
        }

        private void Create(GameObject prefab)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(prefab);
            gameObject.name = name;
            gameObject.transform.Translate(UNITS * locations++, 0f, 0f);
            GenerateNames(gameObject, gameObject.name);
        }

        private void GenerateNames(GameObject newGameObject, string place)
        {
            // Walks the whole hierarchy depth-first. Every child is visited whether or not it was
            // renamed, so entities nested at any depth get the place prefix.
            for (int i = 0; i < newGameObject.transform.childCount; i++)
            {
                Transform child = newGameObject.transform.GetChild(i);
                if (child.Entity())
                {
                    UpdateName(child.Entity(), place);
                }
                else if (child.Position())
                {
                    child.Position().UpdateName(place);
                }
                else if (child.GetComponent<SeatPosition>())
                {
                    // Seat positions are updated without the place name.
                    child.GetComponent<SeatPosition>().UpdateName();
                }
                GenerateNames(child.gameObject, place);
            }
        }

        internal void UpdateName(Entity entity, string place)
        {
            // Place "Castle" and entity "Door" give "Castle.Door". Only the place name is
            // prefixed, never the name of a parent entity.
            entity.name = $"{place}.{entity.name}";
        }
    }
}
