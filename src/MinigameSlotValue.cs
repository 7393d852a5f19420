/// <summary>
/// A slot of the minigame: empty or holding a skin.
/// </summary>
public enum MinigameSlotValue
{
    None,
    Skin
}
