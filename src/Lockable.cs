/*
 * Mutual exclusion per GameObject, with a queue of waiting callbacks. Lock runs the callback at
 * once if the object is free; otherwise it queues the callback. Unlock hands the lock to the next
 * queued callback, or frees the object when none are waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Lockable
{
    public delegate void OnUnlock();
    static Dictionary<GameObject, Queue<OnUnlock>> locked = new Dictionary<GameObject, Queue<OnUnlock>>();
    public static void Lock(GameObject obj, OnUnlock onUnlocked)
    {
        if (locked.ContainsKey(obj))
            locked[obj].Enqueue(onUnlocked);
        else
        {
            locked.Add(obj, new Queue<OnUnlock>());
            onUnlocked();
        }
    }

    public static void Unlock(GameObject obj)
    {
        // Unlocking an object that is not locked does nothing.
        if (locked.ContainsKey(obj))
        {
            if (locked[obj].Count == 0)
            {
                locked.Remove(obj);
                return;
            }
            else
                locked[obj].Dequeue()();
            // The waiter called now holds the lock, so its entry stays until it unlocks.
        }
    }
}
