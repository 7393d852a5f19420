/// <summary>
/// Event payloads for mission progress, success and failure, each carrying the affected mission.
/// MissionUpdateEvent is empty and is published by MissionSystem when a new mission is assigned.
/// </summary>
public class MissionProgressionEvent
{
	public Mission m_mission;

	public MissionProgressionEvent(Mission p_mission)
	{
		m_mission = p_mission;
	}
}
public class MissionSuccessEvent
{
	public Mission m_mission;

	public MissionSuccessEvent(Mission p_mission)
	{
		m_mission = p_mission;
	}
}

public class MissionFailureEvent
{
	public Mission m_mission;

	public MissionFailureEvent(Mission p_mission)
	{
		m_mission = p_mission;
	}
}

public class MissionUpdateEvent
{

}
