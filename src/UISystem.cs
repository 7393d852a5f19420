using UnityEngine;

/// <summary>
/// Gives the UI settings asset, loaded on first use.
/// </summary>
public static class UISystem
{
    private static UISettings _settings;

    public static UISettings Settings
    {
        get
        {
            if (_settings == null)
            {
                _settings = Resources.Load<UISettings>("UISettings");
            }
            return _settings;
        }
    }
}
