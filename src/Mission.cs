/*
 * Saved state of one mission: which MissionData it uses, difficulty, progress and the skin
 * condition. Only the data index is meant to be stored. The private _data reference is restored
 * lazily by Data looking the index up in Game.Data.m_missions. GoalValue, Description and Percent
 * all read m_goalValues at m_difficulty, so the difficulty must index that list.
 */
using System;
using Bloop;

[Serializable]
public class Mission
{
    public int m_gameCount;
    public int m_missionDataIndex;
    public float m_progression;
    public float m_progressionPrevious;
    public bool m_new;
    public int m_difficulty;
    public int m_conditionSkin;
    public int m_conditionAction;
    public int m_number;

    private MissionData _data;

    public Mission(MissionData p_data, int p_difficulty)
    {
        // Numbers the mission one past the user's mission count.
        m_number = Game.User.m_missionCount + 1;

        m_new = true;
        m_missionDataIndex = p_data.m_index;
        _data = p_data;
        m_difficulty = p_difficulty;

        // A new mission always has m_conditionSkin at 0 here, so missions with a skin condition
        // get a random skin id.
        if (_data.m_conditionSkin && m_conditionSkin <= 0)
        {
            m_conditionSkin = RandomSkin.GetRandom(false, false).m_id;
        }
    }

    [field: UnityEngine.SerializeField] public bool Failed { get; set; }
    [field: UnityEngine.SerializeField] public bool Success { get; set; }
    public bool Finished { get { return Success || Failed; } }

    public int GoalValue { get { return Data.m_goalValues[m_difficulty]; } }

    public string Description
    {
        get
        {
            // [X] becomes the goal for this difficulty; [Z] below becomes the skin's name, or
            // empty if the id no longer matches a skin.
            string desc = LanguageManager.GetStringForKey(Data.m_text).Replace("[X]", Data.m_goalValues[m_difficulty].ToString());

            if (Data.m_conditionSkin)
            {
                string nameSkin = string.Empty;
                SkinSetting p_setting = Game.Data.m_skins.Find((f) => f.m_id == m_conditionSkin);
                if (p_setting != null) {nameSkin = p_setting.m_name;}
                desc = desc.Replace("[Z]", nameSkin);
            }

            return desc;
        }
    }

    public string Title {
        get
        {
            return LanguageManager.GetStringForKey("title.mission").Replace("[X]", m_number.ToString());
        }
    }

    public MissionData Data
    {
        get
        {
            // Fills the reference on first use, for example after the mission was deserialized
            // with only m_missionDataIndex.
            if (_data == null)
            {
                _data = Game.Data.m_missions.Find((MissionData m) => m.m_index == m_missionDataIndex);
            }
            return _data;
        }
    }

    public float Percent
    {
        // Progress as a fraction of the goal, e.g. 3 of 10 gives 0.3; no clamping, so overshoot
        // exceeds 1.
        get {return m_progression / GoalValue;}
    }
}
