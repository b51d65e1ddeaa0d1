namespace Camelot.Subactions
{
    /// <summary>
    /// Marks an action that holds locks on the objects it uses.
    /// </summary>
    public interface IUsing
    {
    }
}
