/*
 * Instantiates the prefab named by the second argument and names the copy after the first
 * argument. It fails when PrefabManager has no prefab of that name.
 */
using System;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Actions
{
    public class CreateItem : Action
    {
        public string name;

        public string prefab;

        public override string Name => "CreateItem";

        public override int ArgumentCount => 2;

        public CreateItem(params string[] arguments) : base(arguments)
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

        private void Create(GameObject prefabObj)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(prefabObj);
            // The fresh copy is banished straight after creation and only then renamed.
            gameObject.Banish();
            gameObject.name = name;
        }
    }
}
