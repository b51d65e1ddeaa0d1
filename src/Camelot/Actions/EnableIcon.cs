/*
 * Turns on a named action, with its icon, on an item's Interactable and on the matching UI list
 * entry. Only a missing item makes the action fail; an item without an Interactable or a UI entry
 * is skipped.
 */
using System;
using Camelot.Entities;
using Camelot.Extensions;
using UnityEngine;
using Camelot.UI;

namespace Camelot.Actions
{
    [Serializable]
    public class EnableIcon : Action
    {
        private string actionName;
        private string icon;
        private GameObject item;
        private string itemName;
        private bool defaultAction;
        private string description = string.Empty;

        public override string Name => "EnableIcon";

        public override int ArgumentCount => 3;

        //EnableIcon, PickUp NewUI_EnterCourtyard Input.59
        public EnableIcon(string[] arguments) : base(arguments)
        {
            // The arguments are the action, the icon and the item, then an optional description
            // (empty if absent) and an optional default flag. Any fifth value other than "false",
            // in any letter case, makes this the default action.
            actionName = arguments[0];
            icon = arguments[1];
            itemName = arguments[2];
            if (arguments.Length > 3)
            {
                description = arguments[3];
            }
            if (arguments.Length > 4 && !arguments[4].ToLower().Equals("false"))
            {
                defaultAction = true;
            }
        }

        protected override void OnStart()
        {
            item = Place.Find(itemName);
            if (item != null)
            {
                Interactable itemInteractable = item.Interactable();
                if (itemInteractable != null)
                {
                    itemInteractable.Enable(actionName, icon, description, defaultAction);
                }

                Transform UIItem = UIManager.list.Find(itemName);
                if (UIItem != null)
                {
                    UIItem.Interactable().Enable(actionName, icon, description, defaultAction);
                }
                Succeed();
                return;
            }
            Fail();
        }
    }
}
