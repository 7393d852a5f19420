/*
 * Picks a weighted random skin, either among skins the user owns or among those not yet owned.
 * Every GetRandom call runs InitThreshold, which rebuilds both static candidate lists and their
 * Rate totals under the exclusion and mini-game filters. Selection then walks the chosen list,
 * summing Rate until the running total reaches a random value in [0, total].
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class RandomSkin {
    private static float _totalUserSkins;
    private static float _totalNewSkins;

    private static List<SkinSetting> _userSkins;
    private static List<SkinSetting> _newSkins;

    private static void InitThreshold(bool p_miniGameOnly, List<int> p_excludeSkinId)
    {
        // Totals and lists are reset each call, so they reflect only the latest filters.
        _totalNewSkins = _totalUserSkins = 0;

        if (_userSkins == null) { _userSkins = new List<SkinSetting>(); } else { _userSkins.Clear(); }
        if (_newSkins == null) { _newSkins = new List<SkinSetting>(); } else { _newSkins.Clear(); }

        for (int i = 0; i < Bloop.Game.Data.m_skins.Count; ++i)
        {
            var setting = Bloop.Game.Data.m_skins[i];
            float rate = setting.Rate;

            // A null exclusion list excludes nothing.
            if (p_excludeSkinId == null || !p_excludeSkinId.Contains(setting.m_id))
            {
                // In mini-game mode only skins with Availability.Always are kept.
                if (!p_miniGameOnly || setting.m_availability == Availability.Always)
                {
                    if (Bloop.Game.User.m_skins.Contains(setting.m_id))
                    {
                        if (rate > 0)
                        {
                            _userSkins.Add(setting);
                            _totalUserSkins += rate;
                        }
                    }
                    else if (rate > 0) 
                    {
                        _newSkins.Add(setting);
                        _totalNewSkins += rate;
                    }
                }
            }
        }
    }

    public static SkinSetting GetRandom(bool p_new, bool p_miniGameOnly, List<int> p_excludeSkinId = null)
    {
        InitThreshold(p_miniGameOnly, p_excludeSkinId);

        float cumulative = 0f;
        // Default when the chosen list is empty, because Range(0, 0) yields 0 and no loop step
        // runs; this needs at least one skin in the data.
        SkinSetting result = Bloop.Game.Data.m_skins[0];

        float random = p_new ? UnityEngine.Random.Range(0, _totalNewSkins) : UnityEngine.Random.Range(0, _totalUserSkins);
        if (p_new)
        {
            for (int i = 0; i < _newSkins.Count; ++i)
            {
                var setting = _newSkins[i];
                cumulative += setting.Rate;
                // For owned rates 25, 10 and 25 (total 60), a draw of 30 passes 25, reaches 35 and
                // picks the second skin.
                if (random <= cumulative)
                {
                    result = setting;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < _userSkins.Count; ++i)
            {
                var setting = _userSkins[i];
                cumulative += setting.Rate;
                if (random <= cumulative)
                {
                    result = setting;
                    break;
                }
            }
        }
        return result;
    }
}
