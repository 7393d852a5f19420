/// <summary>
/// What a mission counts. None counts seconds of play.
/// </summary>
public enum MissionGoal
{
    None,
    Score,
    Collect,
    Goal1,
    Goal2,
    Goal3,
    Goal4,
    Goal5
}
