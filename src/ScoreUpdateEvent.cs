/// <summary>
/// Published when the score changes; m_bestScore is set while it beats the previous best.
/// </summary>
public class ScoreUpdateEvent
{
    public bool m_bestScore;

    public ScoreUpdateEvent(bool p_bestScore)
    {
        m_bestScore = p_bestScore;
    }
}
