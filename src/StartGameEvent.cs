/// <summary>
/// Published twice when a round starts: first with m_delay true, then with false.
/// </summary>
public class StartGameEvent
{
    public bool m_delay;

    public StartGameEvent(bool p_delay)
    {
        m_delay = p_delay;
    }
}
