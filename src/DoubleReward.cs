/*
 * Offers an extra rewarded video that pays again the last daily gift or mission reward, chosen by
 * m_type. The payout happens only when the completed video was requested by this instance. A
 * WatchAdEvent carrying the matching ad type and amount is then published.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class DoubleReward : MonoBehaviour
{
	public Text m_label;
	public DoubleRewardType m_type;

	void Awake()
	{
		NotificationSystem.Subscribe(this);
		UpdateDisplay();
	}

	void Start()
	{
		UpdateDisplay();
	}

	public void HandleEvent(GameOverEvent p_event)
	{
		UpdateDisplay();
	}

	public void UpdateDisplay()
	{
		m_label.text = LanguageManager.GetStringForKey("info.doublereward");
	}

	public void Watch()
	{
		AdSystem.DisplayAdVideo(this);
	}

	public void HandleEvent(VideoAdCompleteEvent p_event)
	{
		if (p_event.m_sender == this && p_event.m_complete)
		{
			// If m_type is neither DailyGift nor Mission, the reward stays 0 and the type stays
			// Currency, so zero is added and a zero-amount event is still published.
			int reward = 0;
			AdType type = AdType.Currency;

			if (m_type == DoubleRewardType.DailyGift)
			{
				type = AdType.DoubleRewardGift;
				reward = GiftSystem.LastReward;
			}
			else if (m_type == DoubleRewardType.Mission)
			{
				type = AdType.DoubleRewardMission;
				reward = MissionSystem.LastReward;
			}

			// pay the extra bonus
			Game.User.AddCurrency(reward);

			NotificationSystem.Publish(new WatchAdEvent(type, reward));
		}
	}
}
