/// <summary>
/// Names the two kinds of sound that can be muted: music and SFX.
/// </summary>
public enum MuteType
{
    Music,
    SFX
}
