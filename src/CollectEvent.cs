/// <summary>
/// Published when a flock bird collects a star.
/// </summary>
public class CollectEvent
{
    public CollectEvent()
    {
    }
}
