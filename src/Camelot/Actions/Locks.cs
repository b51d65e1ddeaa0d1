/*
 * Keeps one static table of which scene objects, by name, are held by which using action and root
 * action. Lock claims a set of names only if every one is free or already held under the same
 * root. Unlock releases only the names a given using action holds, and IsLocked tells whether a
 * name is held by another root. Actions under one root can therefore share objects while other
 * roots are kept out.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Camelot.Subactions;
using Camelot.Entities;
using Camelot.Extensions;

namespace Camelot.Actions
{
    public class Locks
    {
        /// <summary>
        /// Set while Lock is recording names; any call to Lock during that window returns false.
        /// </summary>
        private static bool locking;

        private static Dictionary<string, Owner> list = new Dictionary<string, Owner>();

        internal static bool IsLocked(string item, Action root = null)
        {
            // Without a root, any entry counts as locked; with one, entries held by the same root
            // do not.
            return (list.ContainsKey(item) && (root == null || !list[item].root.Equals(root)));
        }


        /// <summary>
        /// Release the items held by a usingAction
        /// </summary>
        /// <param name="objects">Items to be unlocked</param>
        internal static void Unlock(IUsing usingAction, List<string> objects)
        {
            foreach (var item in objects)
            {
                // Names held by another using action, even under the same root, stay in place.
                if (item != null && list.ContainsKey(item) && list[item].usingAction.Equals(usingAction))
                    list.Remove(item);
            }
        }

        /// <summary>
        /// Returns false if one of the target objects is locked by another root, null if one of them can't be found.
        /// </summary>
        internal static bool? Lock(IUsing usingAction, Action root, List<string> objectsToLock)
        {          
            // Every name is checked before any is recorded, so a refused call adds nothing to the
            // table.
            if (!locking && objectsToLock.All(z => z == null || !list.ContainsKey(z) || list[z].root.Equals(root)))
            {
                locking = true;
                foreach (var itemName in objectsToLock)
                {
                    if (itemName != null)
                    {
                        var item = Place.Find(itemName);
                        if (!item) {
                            locking = false;
                            return null;
                        }
                        // Only characters, items and furniture are recorded; any other object
                        // found passes without an entry.
                        if (item.Character() || item.Item() || item.Furniture() ) {
                            // An existing entry, already held under the same root, keeps its first
                            // owner.
                            if (!list.ContainsKey(itemName))
                                list.Add(itemName, new Owner(usingAction, root));
                            // A locked character also gets its nav mesh obstacle enabled.
                            if (item.Character())
                                item.Character().controls.EnableNavMeshObstacle();
                        }
                    }
                }
                locking = false;
                return true;
            }
            return false;
        }

        private class Owner
        {
            public Owner(IUsing usingAction, Action root)
            {
                this.usingAction = usingAction;
                this.root = root;
            }

            public IUsing usingAction { get; set; }
            public Action root { get; set; }
        }
    }
}
