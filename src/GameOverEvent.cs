/// <summary>
/// Published when the game-over screen shows, with the round's results.
/// </summary>
public class GameOverEvent
{
    public int m_score;
    public bool m_bestScore;
    public int m_currencyCount;
    public float m_timer;
    public bool m_forcedAd;

    public GameOverEvent(int p_score, bool p_bestScore, int p_currencyCount, float p_timer, bool p_forcedAd)
    {
        m_score = p_score;
        m_bestScore = p_bestScore;
        m_currencyCount = p_currencyCount;
        m_timer = p_timer;
        m_forcedAd = p_forcedAd;
    }
}
