/// <summary>
/// Where an unlocked skin comes from.
/// </summary>
public enum SkinUnlockType
{
    Minigame,
    Promotion,
    Special
}
