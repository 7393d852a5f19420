/*
 * Shows the rewarded-video offer text and plays a claim sequence: an animation crossfade, a sound,
 * a delayed currency update and then the continue button. Watch asks AdSystem for a rewarded video
 * and passes this instance as the sender. When a VideoAdCompleteEvent comes back from the same
 * sender, the handler claims a reward from AdRewardSystem, announces it, and spawns a popup
 * showing the new balance and the amount won.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class WatchAdEvent
{
	public int m_currency;
	public AdType m_type;

	public WatchAdEvent(AdType p_type, int p_currency=0)
	{
		m_type = p_type;
		m_currency = p_currency;
	}
}

public class DisplayAdEvent
{
	public int m_currency;
	public AdType m_type;

	public DisplayAdEvent(AdType p_type, int p_currency=0)
	{
		m_type = p_type;
		m_currency = p_currency;
	}
}

public class AdRewardController : MonoBehaviour
{
	public Text m_label;
	public GameObject m_popup;

	public Animator m_animator;
	public GameObject m_buttonContinue;
	public GenerateItem m_rewardFX;

	void Awake()
	{
		NotificationSystem.Subscribe(this);
		UpdateDisplay();
	}

	void Start()
	{
		UpdateDisplay();
		StartAnimation();
	}

	/// <summary>
	/// The whole timeline depends on the animator: the crossfade starts at 0 s, the sound plays at
	/// 0.75 s, and the notification and button come at 1.75 s. If m_animator is null, nothing runs
	/// and the continue button stays in whatever state it already had.
	/// </summary>
	void StartAnimation()
	{
		if (m_animator != null)
		{
			float wait = 1.75f;

			m_animator.CrossFade("Claim", 0, 0, 0.25f);
			if (m_buttonContinue != null)
			{
				m_buttonContinue.SetActive(false);
			}
			Invoke("PlaySound", 0.75f);

			if (m_rewardFX != null)
			{
				m_rewardFX.Generate();
			}

			// The currency update is published only once the animation ends, so balance displays
			// change at the same moment the button reappears.
			Invoke("SendNotification", wait);
			Invoke("EnableButtons", wait);
		}
	}

	public void PlaySound()
	{
		AudioSystem.PlaySFX("Reward");
	}

	public void SendNotification()
	{
		NotificationSystem.Publish(new CurrencyUpdateEvent());
	}

	void EnableButtons()
	{
		if (m_buttonContinue != null)
		{
			m_buttonContinue.SetActive(true);
		}
	}

	public void HandleEvent(GameOverEvent p_event)
	{
		UpdateDisplay();
	}

	public void UpdateDisplay()
	{
		if (m_label != null)
		{
			m_label.text = LanguageManager.GetStringForKey("info.morecurrency");
		}
	}

	public void Watch()
	{
		AdSystem.DisplayAdVideo(this);
	}

	public void HandleEvent(VideoAdCompleteEvent p_event)
	{
		// Every subscriber receives the same event, so the sender check limits the reaction to the
		// controller that asked for the ad. Skipped or failed ads arrive with m_complete false and
		// grant nothing.
		if (p_event.m_sender == this && p_event.m_complete)
		{
			// Claim adds the reward to Game.User before the popup reads m_currency below, so the
			// balance shown already includes it.
			int reward = AdRewardSystem.Claim();
			NotificationSystem.Publish(new WatchAdEvent(AdType.Currency));
			NotificationSystem.Publish(new PopupDisplayEvent());

			// The m_popup prefab must carry both a CurrencyDisplay and a RewardDisplay component.
			GameObject goodies = GameObject.Instantiate(m_popup);
			CurrencyDisplay display = goodies.GetComponent<CurrencyDisplay>();
			display.m_text.text = Utils.FormatNumber(Game.User.m_currency);

			RewardDisplay rd = goodies.GetComponent<RewardDisplay>();
			rd.SetReward(reward);
		}
	}
}
