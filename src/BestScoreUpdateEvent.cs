/// <summary>
/// Published after a new best score is stored.
/// </summary>
public class BestScoreUpdateEvent
{
    public BestScoreUpdateEvent()
    {
    }
}
