/*
 * Keeps a single persistent observer that advances the user's current mission from gameplay. Each
 * handler first checks MissionSystem.ShouldCheckMission, then matches the mission's goal kind.
 * Most kinds then test optional conditions, where an unset flag always passes. Collect, Goal1,
 * Goal4 and Goal5 add 1 per event, Goal2 accumulates scaled time in Update, and Goal3 sets
 * progression to the current bird count.
 */
using Bloop;
using UnityEngine;


public class MissionObserver : MonoBehaviour
{
	void Start()
	{
		// The first observer survives; any later one destroys itself before it subscribes, so
		// events are not counted twice.
		if (FindObjectsOfType<MissionObserver>().Length > 1) { Destroy(gameObject); return; }
		DontDestroyOnLoad(gameObject);
		NotificationSystem.Subscribe(this);
	}

	void Update()
	{
		var mission = Game.User.MissionCurrent;
		if (MissionSystem.ShouldCheckMission(mission))
		{
			if (mission.Data.m_goal == MissionGoal.Goal2)
			{
				// The skin condition needs a bird with the mission's skin, the action condition
				// needs exactly one bird, and the context condition needs rain.
				if ((!mission.Data.m_conditionSkin || GameplayController.BirdContains(mission.m_conditionSkin)) &&
					(!mission.Data.m_conditionAction || GameplayController.BirdCount == 1) &&
					(!mission.Data.m_conditionContext || BackgroundParallax.Raining))
				{
					if (mission.m_progression < mission.GoalValue)
					{
						// Publishing only when the integer part changes sends one progression
						// event per whole unit rather than one per frame. For example, going from
						// 2.9 to 3.05 publishes an event, while going from 3.05 to 3.2 does not.
						int c = (int)mission.m_progression;
						// Time is scaled by GameplayController.CoefSpeed, so a higher speed
						// coefficient fills the goal faster.
						mission.m_progression += Time.deltaTime * GameplayController.CoefSpeed;
						if ((int)mission.m_progression != c)
						{
							NotificationSystem.Publish(new MissionProgressionEvent(mission));
						}
					}
					else
					{
						// Once the goal value is reached, success is checked on every frame in
						// which the conditions still hold.
						MissionSystem.CheckMissionSuccess(mission);
					}
				}
			}
		}
	}

	public void HandleEvent(CloudThunderEvent p_event)
	{
		var mission = Game.User.MissionCurrent;
		if (MissionSystem.ShouldCheckMission(mission))
		{
			if (mission.Data.m_goal == MissionGoal.Goal5)
			{
				if (!mission.Data.m_conditionSkin || GameplayController.BirdContains(mission.m_conditionSkin))
				{
					MissionSystem.ProgressMission(mission, mission.m_progression + 1);
				}
			}
		}
	}

	public void HandleEvent(FlapEvent p_event)
	{
		var mission = Game.User.MissionCurrent;
		if (MissionSystem.ShouldCheckMission(mission))
		{
			if (mission.Data.m_goal == MissionGoal.Goal4)
			{
				if (!mission.Data.m_conditionSkin || GameplayController.BirdContains(mission.m_conditionSkin))
				{
					MissionSystem.ProgressMission(mission, mission.m_progression + 1);
				}
			}
		}
	}

	public void HandleEvent(CollectEvent p_event)
	{
		var mission = Game.User.MissionCurrent;
		if (MissionSystem.ShouldCheckMission(mission))
		{
			if (mission.Data.m_goal == MissionGoal.Collect)
			{
				if ((!mission.Data.m_conditionSkin || GameplayController.BirdContains(mission.m_conditionSkin)) &&
					(!mission.Data.m_conditionAction || GameplayController.BirdCount == 1) &&
					(!mission.Data.m_conditionContext || BackgroundParallax.Raining))
				{
					MissionSystem.ProgressMission(mission, mission.m_progression + 1);
				}
			}
		}
	}

	public void HandleEvent(JoinEvent p_event)
	{
		var mission = Game.User.MissionCurrent;
		if (MissionSystem.ShouldCheckMission(mission))
		{
			if (mission.Data.m_goal == MissionGoal.Goal1)
			{
				// Goal1 compares the joining bird's skin id directly, instead of checking the
				// birds already present.
				if (!mission.Data.m_conditionSkin || mission.m_conditionSkin == p_event.m_skin.m_id)
				{
					MissionSystem.ProgressMission(mission, mission.m_progression + 1);
				}
			}
			if (mission.Data.m_goal == MissionGoal.Goal3)
			{
				// The joining bird is added when it is not yet contained. For example, 3 birds
				// plus an uncontained joiner gives a progression of 4.
				MissionSystem.ProgressMission(mission, GameplayController.BirdCount + (GameplayController.BirdContains(p_event.m_bird) ? 0 : 1));
			}
		}
	}

	public void HandleEvent(KillEvent p_event)
	{
		var mission = Game.User.MissionCurrent;
		if (MissionSystem.ShouldCheckMission(mission))
		{
			if (mission.Data.m_goal == MissionGoal.Goal3)
			{
				// The killed bird is subtracted only while it is still contained. For example, 3
				// birds including the victim gives a progression of 2.
				MissionSystem.ProgressMission(mission, GameplayController.BirdCount - (GameplayController.BirdContains(p_event.m_bird) ? 1 : 0));
			}
		}
	}
}
