/*
 * Turns off one named action on an item's Interactable and on the matching UI list entry. The
 * action fails only when Place.Find has no item of that name. A missing Interactable or UI entry
 * is skipped, and the action still succeeds.
 */
using System;
using Camelot.Api;
using Camelot.Extensions;
using Camelot.Entities;
using UnityEngine;
using Camelot.UI;

namespace Camelot.Actions
{
    [Serializable]
    public class DisableIcon : Action
    {
        private string actionName;

        private GameObject item;

        private string itemName;

        public override string Name => "DisableIcon";

        public override int ArgumentCount => 2;

        public DisableIcon(string[] arguments) : base(arguments)
        {
            actionName = arguments[0];
            itemName = arguments[1];
        }


        protected override void OnStart()
        {
            item = Place.Find(itemName);
            if (item != null)
            {
                Interactable itemInteractable = item.Interactable();
                if (itemInteractable != null)
                {
                    itemInteractable.Disable(actionName);
                }

                // The UI entry is looked up in UIManager.list under the same item name.
                Transform UIItem = UIManager.list.Find(itemName);
                if (UIItem != null)
                {
                    UIItem.Interactable().Disable(actionName);
                }
                Succeed();
                return;
            }
            Fail();
        }
    }
}
