namespace Camelot.Entities
{
    /// <summary>
    /// A character's hair style; each name is matched in the names of the character's "Hair" parts.
    /// </summary>
    public enum HairStyles
    {
        Bald = 0,
        Short,
        Spiky,
        Mage
    }
}
