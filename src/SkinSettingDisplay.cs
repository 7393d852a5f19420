/*
 * Fills a skin card from a SkinSetting: name, rarity label, hint, new badge, image tint and an
 * optional spawned skin display. SetSetting replays the animation on every call but rebuilds the
 * card only when the setting changes. Unowned skins count as new; with m_displayUnknownState set
 * they are shown tinted, and special-availability ones also get a hidden name. Update cycles the
 * rarity color through a gradient, and Share screenshots a copy of the card and shares it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Published after a share so subscribers can react.
/// </summary>
public class ShareSkinEvent {
    public ShareSkinEvent() { }
}

public class SkinSettingDisplay : MonoBehaviour
{
    public Animation m_animation;
    public Text m_name;
    public Text m_rarity;
    public Text m_specialHint;
    public GameObject m_new;
    public bool m_displayUnknownState;
    public Image m_image;
    public Color m_colorUnknownState;
    public Color m_colorTextUnknownState;

    private SkinSetting _setting;
    private bool _newSkin;
    private bool _unknownState;
    /// <summary>
    /// Gradient phase in 0..1, advanced by Update and reused by UpdateDisplay.
    /// </summary>
    private float _dt;

    public Transform m_skinDisplayRoot;
    private GameObject _skinDisplayPrefab;
    private ISkinDisplay _skinDisplay;

    public void Share()
    {
        var prefab = UISystem.Settings.m_shareSkin;
        var instance = GameObject.Instantiate<GameObject>(prefab);

        // The share prefab is expected to carry its own SkinSettingDisplay, which is filled with
        // this card's skin before capture.
        SkinSettingDisplay SSD = instance.GetComponent<SkinSettingDisplay>();
        SSD.SetSetting(_setting);

        ScreenshotSystem.CaptureScreenshot(instance);

        string textToShare = LanguageManager.GetStringForKey("share.skin").Replace("[X]", _setting.m_name);
        NativeShare.Share(textToShare, ScreenshotSystem.FilePath(), 0.25f);

        // This counter feeds Share progress in SkinSetting.SpecialSkinProgression.
        Bloop.Game.User.m_shareCount++;
        NotificationSystem.Publish(new ShareSkinEvent());
    }

    public void SetSetting(SkinSetting p_setting)
    { 
        if (m_animation != null) 
        {
            m_animation.Rewind();
            m_animation.Play(); 
        }

        // Passing the same setting again only replays the animation.
        if (_setting != p_setting)
        {
            _setting = p_setting;

            _newSkin = !Bloop.Game.User.m_skins.Contains(_setting.m_id);
            _unknownState = m_displayUnknownState && _newSkin;
            
            // If the root has been given and we don't have spawned the skin display yet
            if (_skinDisplay == null && m_skinDisplayRoot != null)
            {
                // Lazy load prefab, "SkinDisplay" prefab is in a Resources folder
                if (_skinDisplayPrefab == null) { _skinDisplayPrefab = Resources.Load<GameObject>("SkinDisplay"); }
                
                // Have a prefab? spawn it as a child of the root
                if (_skinDisplayPrefab != null)
                {
                    // Spawned at most once per component, and later settings reuse this instance.
                    var instance = GameObject.Instantiate(_skinDisplayPrefab, m_skinDisplayRoot);
                    _skinDisplay = instance.GetComponent<ISkinDisplay>();
                }
            }

            if (_skinDisplay != null) { _skinDisplay.SetSkin(_setting); }
            UpdateDisplay();
        }
    }

    public void Hide(bool p_hide)
    {
        if (_skinDisplay != null) { _skinDisplay.SetActive(!p_hide); }
        if (m_image != null) { m_image.enabled = !p_hide; }
    }

    private void Update()
    {
        if (_setting != null)
        {
            if (_setting.m_rarity == Rarity.Legendary || _setting.m_rarity == Rarity.Special) 
            {
                if (m_rarity != null)
                {
                   // Adding deltaTime times 0.2 and wrapping at 1 makes one gradient cycle last 5
                   // seconds.
                   _dt = Mathf.Repeat(_dt + Time.deltaTime * 0.2f, 1f);
                   m_rarity.color = _setting.ColorRarity(_dt);
                }
            }
        }
    }

    private void UpdateDisplay()
    {
        if (_setting != null)
        {
            if (m_new != null)
            {
                m_new.SetActive(_newSkin);
            }

            if (m_name != null)
            {
                // Only unknown special-availability skins hide their name.
                if (_unknownState && _setting.m_availability == Availability.Special)
                {
                    m_name.text = "???";
                }
                else
                {
                    m_name.text = _setting.m_name;
                }

                if (!_unknownState)
                {
                    m_name.color = Color.white;
                }
                else
                {
                    m_name.color = m_colorTextUnknownState;
                }
            }

            if (m_rarity != null)
            {
                m_rarity.text = _setting.LocalizedRarity;
                // Common rarity has an empty label, so its text object is hidden.
                m_rarity.gameObject.SetActive(_setting.m_rarity != Rarity.Common);
                m_rarity.color = _setting.ColorRarity(_dt);
            }

            if (m_specialHint != null)
            {
                m_specialHint.text = _setting.Hint;
            }

            // Known skins stay white; unknown skins use m_colorUnknownState, or black when their
            // availability is special.
            var col = Color.white;
            if (_unknownState)
            {
                if (_setting.m_availability != Availability.Special)
                {
                    col = m_colorUnknownState;
                }
                else
                {
                    col = Color.black;
                }
            }

            if (m_image != null)
            {
                // Re-enables the image, undoing an earlier Hide(true).
                m_image.enabled = true;
                m_image.color = col;
            }

            if (_skinDisplay != null)
            {
                _skinDisplay.SetTintColor(col);
            }
        }
    }
}
