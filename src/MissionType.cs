/// <summary>
/// Session missions lose their progress each game; Cumulative ones keep it.
/// </summary>
public enum MissionType
{
    Session,
    Cumulative
}
