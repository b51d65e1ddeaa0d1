/*
 * Base for a spot that a placeable entity can occupy. Occupy records the occupant. NotOccupied
 * checks whether that occupant still reports this spot as its position and forgets it if not.
 * CanOccupy allows an empty spot or the current occupant.
 */
using UnityEngine;
using Camelot.Entities;
using Camelot.Extensions;

public abstract class OccupiedPosition<T> : MonoBehaviour where T : Entity
{
    [SerializeField]
    Entity entity = null;

    IPlaceable<T> target = null;

    protected bool OccupiedBy(IPlaceable<T> t)
    {
        return this.Equals(t.GetOccupiedPosition());
    }

    /// <summary>
    /// Reading this property clears a stale occupant as a side effect, so the recorded state
    /// depends on when it is read.
    /// </summary>
    protected bool NotOccupied
    {
        get
        {
            if (target == null || !OccupiedBy(target))
            {
                target = null;
                entity = null;
                return true;
            }
            return false;
        }
    }

    public bool CanOccupy(IPlaceable<T> t)
    {
        //If doesn't have an entity, or it's the same entity
        if (NotOccupied || OccupiedBy(t))
            return true;
        return false;
    }

    public virtual void Occupy(IPlaceable<T> t)
    {
        this.target = t;
        this.entity = t as Entity;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawCube(transform.position.AdjustY(.025f), new Vector3(.05f, .05f, .05f));
    }

}
