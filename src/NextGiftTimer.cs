/*
 * Shows the countdown to the next gift, refreshed every frame, by putting the formatted remaining
 * time in place of "[T]" in the localized "gift.next" string. The time is not clamped, so it can
 * go negative once the gift is due.
 */
using UnityEngine;
using UnityEngine.UI;

using Bloop;

public class NextGiftTimer : MonoBehaviour
{
    public Text m_text;

    void Start()
    {
        NotificationSystem.Subscribe(this);
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        int now = Utils.Timestamp();
        int remainingTime = Game.User.m_nextGiftTimestamp - now;
        if (m_text != null)
        {
            m_text.text = LanguageManager.GetStringForKey("gift.next").Replace("[T]", Utils.FormatTime(remainingTime));
        }
    }

    void Update()
    {
        UpdateDisplay();
    }
}
