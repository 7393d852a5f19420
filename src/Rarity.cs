/// <summary>
/// A skin's rarity; none keeps a skin out of the promotions.
/// </summary>
public enum Rarity
{
    Common,
    Rare,
    Legendary,
    Special,
    none
}
