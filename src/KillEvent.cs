/// <summary>
/// Published when a bird dies.
/// </summary>
public class KillEvent
{
    public Bird m_bird;

    public KillEvent(Bird p_bird)
    {
        m_bird = p_bird;
    }
}
