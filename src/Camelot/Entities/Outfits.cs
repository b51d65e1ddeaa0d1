/*
 * Lists the thirteen outfits a character can wear; members take the default values 0 (Beggar)
 * through 12 (Witch), in declaration order.
 */
namespace Camelot.Entities
{
    /// <summary>
    /// A character's outfit.
    /// </summary>
    public enum Outfits
    {
        Beggar,
        Peasant,
        HeavyArmour,
        LightArmour,
        Naked,
        Noble,
        Merchant,
        Priest,
        Queen,
        Bandit,
        King,
        Warlock,
        Witch
    }
}
