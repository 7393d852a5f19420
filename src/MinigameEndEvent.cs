/// <summary>
/// Message with no data that MinigameSystem turns into a reward or a reset.
/// </summary>
public class MinigameEndEvent
{
    public MinigameEndEvent()
    {
    }
}
