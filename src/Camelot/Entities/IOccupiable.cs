namespace Camelot.Entities
{
    /// <summary>
    /// Furniture whose spots of type P can be held by entities of type T.
    /// </summary>
    public interface IOccupiable<P, T>
    {
    }
}
