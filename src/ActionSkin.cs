/// <summary>
/// Skins that act on the game rather than show a bird, by id.
/// </summary>
public enum ActionSkin
{
    Nothing = -1,
    Double = 2001
}
