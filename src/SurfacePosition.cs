/*
 * Surface spot for items. Occupying it gives the item an arrow at each ground-level position.
 * GetGroundPosition returns the ground position nearest a given transform, or null when there are
 * none.
 */
using System.Linq;
using Camelot.Entities;
using UnityEngine;
public class SurfacePosition : OccupiedPosition<Item>
{
    public Transform[] groundLevelPositions;




    public override void Occupy(IPlaceable<Item> item)
    {
        base.Occupy(item);
        foreach (var position in groundLevelPositions)
            ((Item)item).AddArrow(position);
    }

    internal Transform GetGroundPosition(Transform relative)
    {
        return groundLevelPositions.OrderBy(z => Vector3.Distance(z.position, relative.position)).FirstOrDefault();
    }
}
