/// <summary>
/// Passed to BlurSystem.BlurScreen, which shows the same blur layer whatever the mode.
/// </summary>
public enum BlurMode
{
    Normal
}
