/*
 * Lets the player pick an owned skin, clearing random selection, storing the id and publishing a
 * SkinSelectionEvent. SetSetting must run before Select.
 */
using UnityEngine;

public class SkinSelection : MonoBehaviour {
    private SkinSetting _setting;

    private void Start()
    {
        NotificationSystem.Subscribe(this);
    }

    public void SetSetting(SkinSetting p_setting) { _setting = p_setting; }
    public void Select()
    {
        bool isUnlocked = Bloop.Game.User.m_skins.Contains(_setting.m_id);
        // Unowned skins are ignored, with nothing changed or published.
        if (isUnlocked)
        {
            Bloop.Game.User.m_randomSelection = false;
            Bloop.Game.User.m_skinSelected = _setting.m_id;
            NotificationSystem.Publish(new SkinSelectionEvent(_setting, false));
        }
    }
}
