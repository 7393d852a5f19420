/// <summary>
/// Rain left to chance, forced on, or forced off.
/// </summary>
public enum RainState
{
    Random,
    Enable,
    Disable
}
