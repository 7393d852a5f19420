using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI settings asset: the minigame difficulty table, the rarity colours and the button sprites.
/// </summary>
[CreateAssetMenu(fileName = "UISettings")]
public class UISettings : ScriptableObject
{
    public List<MinigameDifficulty> m_minigameDifficulties;
    public Color m_colorRare;
    public Gradient m_gradientLegendary;
    public Gradient m_gradientSpecial;
    public Sprite m_button;
    public Sprite m_buttonLarge;
    public Sprite m_buttonDisabled;
    public Sprite m_buttonLargeDisabled;
    public GameObject m_shareSkin;
}
