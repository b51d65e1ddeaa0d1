namespace Assets.Scripts.Entities
{
    /// <summary>
    /// The effects CreateEffect can make; each name is also the effect's prefab name. Lower case,
    /// because the argument is lowered before it is read.
    /// </summary>
    public enum Effects
    {
        diamond,
        campfire
    }
}
