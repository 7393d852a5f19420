/// <summary>
/// Message naming the retry option used and the session difficulty.
/// </summary>
public class MinigameRetryEvent
{
    public string m_type;
    public int m_difficulty;
    public MinigameRetryEvent(string p_type, int p_difficulty)
    {
        m_type = p_type;
        m_difficulty = p_difficulty;
    }
}
