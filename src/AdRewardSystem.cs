/*
 * Hands out rewarded-ad currency from a stack kept on the user. Whenever that stack is empty, it
 * is refilled with a shuffled copy of the template, so each refill holds seven 150s and one 300 in
 * random order. Each claim also stamps the time of the last watch.
 */
using UnityEngine;
using Bloop;
using System.Collections.Generic;
using System;
using System.Linq;

public class AdRewardSystem : MonoBehaviour
{
	private static AdRewardSystem Instance;

	static int lastWatched;
	/// <summary>
	/// Elapsed time is measured in Utils.Timestamp units. lastWatched is static and only set by
	/// Claim, so it starts at 0 until the first claim.
	/// </summary>
	public static int TimeSinceLastWatched { get { return Utils.Timestamp() - lastWatched; } }

	static int[] adRewardTemplate = new int[] {150, 150, 150, 150, 150, 150, 150, 300};

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;

			NotificationSystem.Subscribe(this);
		}
	}

	public static int Claim()
	{
		lastWatched = Utils.Timestamp();
		int reward = 0;
		if (Game.User.m_adRewardStack.Count == 0)
		{
			NewAdRewardStack();
		}

		reward = Game.User.m_adRewardStack[0];
		Game.User.m_adRewardStack.RemoveAt(0);
		Game.User.AddCurrency(reward);

		Game.User.m_adRewardCounter++;

		return reward;
	}

	public static void NewAdRewardStack()
	{
		System.Random rnd = new System.Random();

		// Sorting by a fresh random key for each element shuffles the template; the template
		// itself stays unchanged.
		int[] r = adRewardTemplate.OrderBy(x => rnd.Next()).ToArray();

		Game.User.m_adRewardStack.Clear();
		Game.User.m_adRewardStack.AddRange(r);
	}
}
