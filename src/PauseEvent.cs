/// <summary>
/// Event carrying the state PauseMenu publishes on pause, during the resume countdown and on return
/// to play.
/// </summary>
public class PauseEvent
{
	public PauseState m_state;

	public PauseEvent(PauseState p_state)
	{
		m_state = p_state;
	}
}
