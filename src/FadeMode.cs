/// <summary>
/// Two fade directions, In and Out, as enum values 0 and 1.
/// </summary>
public enum FadeMode
{
    In,
    Out
}
