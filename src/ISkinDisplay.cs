using UnityEngine;

/// <summary>
/// A view that shows a skin (SkinSettingDisplay drives it).
/// </summary>
public interface ISkinDisplay
{
    void SetSkin(SkinSetting p_skin);
    void SetActive(bool p_active);
    void SetTintColor(Color p_color);
}
