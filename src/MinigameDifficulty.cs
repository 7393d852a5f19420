/*
 * Serializable holder for a difficulty's list of minigame slot values.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MinigameDifficulty
{
    public List<MinigameSlotValue> m_values;
}
