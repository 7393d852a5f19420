/*
 * Describes one skin asset and derives values for display and random picks. A skin is special when
 * its id is a defined SpecialSkin value. Its goal is the SpecialSkinGoal member with the same
 * name, and its progress is a matching user counter capped at that goal.
 */
using UnityEngine;
using System;

[CreateAssetMenu]
public class SkinSetting : ScriptableObject
{
	public string m_name;
	public int m_id;
	public int m_currencyPrice;
    public Availability m_availability;
    public Rarity m_rarity;
    public string m_audioKey;
    public Sprite m_icon;
    public string m_url;
    public string m_urlAndroid;

    public string Hint
    {
        get {
            string result = string.Empty;

            // Trophy and Rocket2018 get no hint. For other special skins the key is the lowercased
            // enum name, so a SpecialSkin named Ball reads "info.special.ball", and [X] is
            // replaced with the goal.
            if (Enum.IsDefined(typeof(SpecialSkin), m_id) && m_id != (int)SpecialSkin.Trophy && m_id != (int)SpecialSkin.Rocket2018)
            {
                SpecialSkin skin = (SpecialSkin) m_id;
                result = LanguageManager.GetStringForKey("info.special." + skin.ToString().ToLower()).Replace("[X]", SpecialSkinGoal.ToString());
            }
            return result;
        }
    }
    public int SpecialSkinGoal {
        get { 
            SpecialSkin enumValue = (SpecialSkin)m_id;
            // Enum.Parse throws if SpecialSkinGoal has no member with that name; the goal number
            // is that member's underlying value.
            SpecialSkinGoal skin = (SpecialSkinGoal) Enum.Parse(typeof(SpecialSkinGoal), enumValue.ToString());
            return (int)skin; 
        }
    }
    public int SpecialSkinProgression {
        get { 
            int value = 0;
            if (m_id == (int)SpecialSkin.WinMini || m_id == (int)SpecialSkin.WinMini2 || m_id == (int)SpecialSkin.WinMini3)
            {
                value = Bloop.Game.User.m_consecutivePlay;
            }
            else if (m_id == (int)SpecialSkin.Advertisement)
            {
                value = Bloop.Game.User.m_adWatchCount;
            }
            else if (m_id == (int)SpecialSkin.Share)
            {
                value = Bloop.Game.User.m_shareCount;
            }
            else if (m_id == (int)SpecialSkin.Stars)
            {
                value = Bloop.Game.User.m_currencyCount;
            }
            else if (m_id == (int)SpecialSkin.Ball)
            {
                value = Bloop.Game.User.m_gameCounter;
            }
            else if (m_id == (int)SpecialSkin.Mission)
            {
                value = Bloop.Game.User.m_missionCount;
            }
            // The cap holds progress at the goal, so 7 games against a goal of 5 reports 5; ids
            // not listed report 0.
            return Mathf.Min(value, SpecialSkinGoal);
        }
    }

    public float Rate {
        // Weight used by RandomSkin: an Always skin is 2.5 times as likely as any other skin.
        get { return m_availability == Availability.Always ? 25 : 10; }
    }

    public string LocalizedRarity
    {
        get {
            if (m_rarity == Rarity.Common) { return string.Empty; }
            else if (m_rarity == Rarity.Rare) { return LanguageManager.GetStringForKey("rarity.rare"); }
            else if (m_rarity == Rarity.Legendary) { return LanguageManager.GetStringForKey("rarity.legendary"); }
            // Any rarity other than Common, Rare or Legendary uses the special label.
            return LanguageManager.GetStringForKey("rarity.special");
        }
    }

    /// <summary>
    /// p_value samples the legendary and special gradients; Common and Rare ignore it.
    /// </summary>
    public Color ColorRarity(float p_value)
    {
        if (m_rarity == Rarity.Common) { return Color.white; }
        if (m_rarity == Rarity.Rare) { return UISystem.Settings.m_colorRare; }
        else if (m_rarity == Rarity.Legendary) { return UISystem.Settings.m_gradientLegendary.Evaluate(p_value); }
        return UISystem.Settings.m_gradientSpecial.Evaluate(p_value);
    }
}
