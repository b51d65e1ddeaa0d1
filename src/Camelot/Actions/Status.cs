namespace Camelot.Actions
{
    /// <summary>
    /// An action's state: Waiting until it starts, Running, then Succeeded or Failed.
    /// </summary>
    public enum Status
    {
        Waiting,
        Running,
        Succeeded,
        Failed
    }
}
