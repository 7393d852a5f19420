/// <summary>
/// Message sent when a mission animation ends; MissionController checks success.
/// </summary>
public class MissionAnimationEndEvent
{
    public MissionAnimationEndEvent()
    {
    }
}
