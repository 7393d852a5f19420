/// <summary>
/// Message published at minigame start with the chosen difficulty.
/// </summary>
public class MinigameStartEvent
{
    public int m_difficulty;
    public MinigameStartEvent(int p_difficulty)
    {
        m_difficulty = p_difficulty;
    }
}
