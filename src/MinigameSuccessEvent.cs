/// <summary>
/// Message published when a minigame catch unlocks an unowned skin.
/// </summary>
public class MinigameSuccessEvent
{
    public int m_difficulty;
    public MinigameSuccessEvent(int p_difficulty)
    {
        m_difficulty = p_difficulty;
    }
}
