/*
 * Runs the user's current mission. It draws missions from a per-user stack, advances time and
 * score goals each frame during play, marks success, adapts difficulty and pays rewards on claim.
 * The first component to wake becomes the static instance, subscribes to events and spawns a
 * MissionObserver prefab. The static methods work on Bloop.Game.User and publish progression,
 * success, reset and update events through NotificationSystem.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionSystem : MonoBehaviour
{
	public static int LastReward;
	private static MissionSystem Instance;
	/// <summary>
	/// Reward multipliers, read by Claim at the completed-mission count modulo the table's 50
	/// entries.
	/// </summary>
	private static int[] missionReward = new int[] {1,1,1,2,1,1,1,2,1,3,1,1,1,2,1,1,1,3,1,2,1,1,2,1,1,2,1,1,1,3,1,1,1,1,1,5,1,1,1,1,2,1,1,1,2,1,1,2,1,2};

	private void Awake()
	{
		if (Instance == null) {
			Instance = this;
			NotificationSystem.Subscribe (this);
			GameObject observer = Resources.Load<GameObject>("MissionObserver");
			if (observer != null) {
				Instantiate<GameObject>(observer);
			} else {
				Debug.Log("Missing MissionObserver prefab");
			}
		}
	}

	/// <summary>
	/// Before three completions, only the data with index 1, 2 and 3 are added, skipping missing
	/// ones and ones already stacked. After that, the whole catalogue is appended and the stack is
	/// shuffled by sorting on random keys.
	/// </summary>
	private static void NewMissionStack()
	{
		if (Bloop.Game.User.m_missionCount < 3) {
			MissionData data = Bloop.Game.Data.m_missions.Find (m => m.m_index == 1);
			if (data != null && !Bloop.Game.User.m_missionStack.Contains(data)) {
				Bloop.Game.User.m_missionStack.Add (data);
			}
			data = Bloop.Game.Data.m_missions.Find (m => m.m_index == 2);
			if (data != null && !Bloop.Game.User.m_missionStack.Contains(data)) {
				Bloop.Game.User.m_missionStack.Add (data);
			}
			data = Bloop.Game.Data.m_missions.Find (m => m.m_index == 3);
			if (data != null && !Bloop.Game.User.m_missionStack.Contains(data)) {
				Bloop.Game.User.m_missionStack.Add (data);
			}
		} else {
			for (int i = 0; i < Bloop.Game.Data.m_missions.Count; i++) {
				MissionData d = Bloop.Game.Data.m_missions [i];
				Bloop.Game.User.m_missionStack.Add (d);
			}
			Bloop.Game.User.m_missionStack = Bloop.Game.User.m_missionStack.OrderBy (item => Random.value).ToList();
		}
	}

	/// <summary>
	/// Runs only when no mission is current, refilling an empty stack first. It takes the first
	/// entry while fewer than three missions are done and a random entry after that, then removes
	/// the chosen entry from the stack.
	/// </summary>
	private static void NewMission()
	{
		if (Bloop.Game.User.MissionCurrent == null) {
			if (Bloop.Game.User.m_missionStack.Count == 0) {
				NewMissionStack();
			}
			MissionData data = Bloop.Game.User.m_missionStack[0];
			if (Bloop.Game.User.m_missionCount >= 3) {
				data = Bloop.Game.User.m_missionStack[Random.Range(0, Bloop.Game.User.m_missionStack.Count)];
			}
			Bloop.Game.User.m_mission = new Mission(data, Bloop.Game.User.m_missionDifficulty);
			Bloop.Game.User.m_missionStack.Remove(data);
			NotificationSystem.Publish (new MissionUpdateEvent());
		}
	}

	public void HandleEvent(StartGameEvent p_event)
	{
		// Only a delayed start resets missions, and it records the current progression as the
		// starting point that animated mission displays count up from.
		if (p_event.m_delay) {
			ResetMissions();
			Bloop.Game.User.MissionCurrent.m_progressionPrevious = Bloop.Game.User.MissionCurrent.m_progression;
		}
	}

	private void ResetMissions()
	{
		Mission mission = Bloop.Game.User.MissionCurrent;
		if (mission != null && !mission.Success) {
			if (mission.Data != null) {
				// An unsuccessful Session mission loses its progress and failure flag; other types
				// keep theirs.
				if (mission.Data.m_type == MissionType.Session) {
					mission.m_progression = 0f;
					mission.Failed = false;
				}
			}
		}
		NotificationSystem.Publish (new MissionResetEvent ());
	}

	private void Update()
	{
		Mission mission = Bloop.Game.User.MissionCurrent;
		if (ShouldCheckMission(mission)) {
			if (mission.Data.m_goal == MissionGoal.None) {
				if (mission.m_progression < mission.GoalValue) {
					// Goal None counts play time; dividing by timeScale keeps the count in real
					// seconds when the game runs slowed or sped up.
					mission.m_progression += Time.deltaTime / Time.timeScale;
				} else {
					CheckMissionSuccess(mission);
				}
			} else if (mission.Data.m_goal == MissionGoal.Score) {
				if (mission.m_progression < mission.GoalValue) {
					// Progression mirrors the score, and the event fires only when its whole part
					// changes, for example as the score goes from 41 to 42.
					int progression = (int)mission.m_progression;
					mission.m_progression = GameController.Score;
					if ((int)mission.m_progression != progression) {
						NotificationSystem.Publish (new MissionProgressionEvent(mission));
					}
				} else {
					CheckMissionSuccess (mission);
				}
			}
		}
	}

	public static void ProgressMission(Mission p_mission, float p_newProgression)
	{
		if (p_mission != null && !p_mission.Finished && p_mission.m_progression != p_newProgression) {
			// Clamped to the goal, so 12 against a goal of 10 is stored as 10, which then passes
			// the success check.
			p_mission.m_progression = Mathf.Min (p_newProgression, p_mission.GoalValue);
			NotificationSystem.Publish (new MissionProgressionEvent(p_mission));
			CheckMissionSuccess (p_mission);
		}
	}

	public static void CheckMissionSuccess(Mission p_mission)
	{
		if (p_mission.m_progression >= p_mission.GoalValue && !p_mission.Success) {
			p_mission.Success = true;
			p_mission.Failed = false;
			Bloop.Game.User.m_missionCount ++;

			// From the third completion on, a mission with m_gameCount below 2 raises the
			// difficulty and one above 3 lowers it; 2 or 3 leave it unchanged. The result is held
			// within 0 to 4.
			if (Bloop.Game.User.m_missionCount >= 3) {
				if (p_mission.m_gameCount < 2) {
					Bloop.Game.User.m_missionDifficulty = Mathf.Clamp (Bloop.Game.User.m_missionDifficulty + 1, 0, 4);
				} else if (p_mission.m_gameCount > 3) {
					Bloop.Game.User.m_missionDifficulty = Mathf.Clamp (Bloop.Game.User.m_missionDifficulty - 1, 0, 4);
				}
			}

			AudioSystem.PlaySFX ("Complete");
			NotificationSystem.Publish (new MissionSuccessEvent(p_mission));
		}
	}
		
	/// <summary>
	/// Marks a reached goal as successful and resets an unsuccessful Session mission, then asks
	/// NewMission, which draws only when no mission is current.
	/// </summary>
	public static void RefreshMission()
	{
		if (Bloop.Game.User.MissionCurrent != null) {
			CheckMissionSuccess (Bloop.Game.User.MissionCurrent);
			if (!Bloop.Game.User.MissionCurrent.Success) {
				if (Bloop.Game.User.MissionCurrent.Data != null) {
					if (Bloop.Game.User.MissionCurrent.Data.m_type == MissionType.Session) {
						Bloop.Game.User.MissionCurrent.m_progression = 0f;
						Bloop.Game.User.MissionCurrent.Failed = false;
					}
				}
			}
			NewMission();
		} else {
			NewMission();
		}
	}

	public static void Replace()
	{
		// Replacing costs one difficulty level, never going below 0, and clears m_mission before
		// NewMission runs.
		Bloop.Game.User.m_missionDifficulty = Mathf.Clamp (Bloop.Game.User.m_missionDifficulty - 1, 0, 4);
		Bloop.Game.User.m_mission = null;

		NewMission();
	}

	public static int Claim(Mission p_mission)
	{
		// The reward is 100 times the table entry, so a count of 52 reads index 2. When the count
		// is 1 and m_giftCounter is 0, it pays 500 instead.
		int reward = 100 * missionReward[Bloop.Game.User.m_missionCount % missionReward.Length];
		if (Bloop.Game.User.m_missionCount == 1 && Bloop.Game.User.m_giftCounter == 0) {
			reward = 500;
		}
		LastReward = reward;
		Bloop.Game.User.AddCurrency (LastReward);
		Bloop.Game.User.m_mission = null;

		NewMission();

		return reward;
	}

	public static bool ShouldCheckMission(Mission p_mission)
	{
		bool show = false;
		// Missions advance only while an unfinished mission with data is in a game that has
		// started and is not paused, resuming or over.
		if (p_mission!=null && !p_mission.Finished && p_mission.Data != null && GameController.IsStarted && !GameController.IsPaused && !GameController.IsResuming && !GameController.IsGameOver) {
			show = true;
		}
		return show;
	}
}
