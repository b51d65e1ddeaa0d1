namespace Camelot.Entities
{
    /// <summary>
    /// An entity that can hold a spot, such as a seat or a place on a surface.
    /// </summary>
    public interface IPlaceable<T> where T : Entity
    {
        /// <summary>
        /// The spot the entity holds, or null.
        /// </summary>
        OccupiedPosition<T> GetOccupiedPosition();
    }
}
