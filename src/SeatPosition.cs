/*
 * Character seat that also stores itself on the character it seats. UpdateName prefixes its name
 * with its parent furniture's name.
 */
using Camelot.Entities;
using UnityEngine;

public class SeatPosition : OccupiedPosition<Character>
{
    public override void Occupy(IPlaceable<Character> t)
    {
        (t as Character).occupiedPosition = this;
        base.Occupy(t);
    }

    internal void UpdateName()
    {
        this.name = $"{GetComponentInParent<Furniture>().name}.{this.name}";
    }
}
