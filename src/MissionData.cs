/*
 * Static mission definition: text key, goal kind, goal values indexed by difficulty, type and
 * which conditions apply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MissionData
{
    public int m_index;
    public string m_text;

    [Space]
    public MissionGoal m_goal;
    /// <summary>
    /// Indexed by Mission.m_difficulty, so it needs an entry for every difficulty used.
    /// </summary>
    public List<int> m_goalValues;

    [Space]
    public MissionType m_type;

    [Space]
    public bool m_conditionSkin;
    public bool m_conditionAction;
    public bool m_conditionContext;

    [NonSerialized]
    private string _description;
}
