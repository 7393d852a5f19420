/*
 * Holds the game's static configuration as a Unity asset: store and ad identifiers, leaderboard
 * IDs, a link list, the skin and mission catalogues, and sprites for the minigame and collection
 * screens.
 */
using System.Collections.Generic;
using Bloop;
using UnityEngine;
using UnityEngine.U2D;

[CreateAssetMenuAttribute(menuName = "Space Army/Game", fileName = "Game")]
public class GameData : ScriptableObject
{
  public string m_link;
  public string m_prefixIAP;
  public string m_unityAdsAndroid;
  public string m_unityAdsIOS;
  public string m_leaderboardAndroid;
  public string m_leaderboardIOS;
  public List<UrlLink> m_urlLinks;
  /// <summary>
  /// The skin catalogue that other scripts search by ID and availability.
  /// </summary>
  public List<SkinSetting> m_skins;
  public List<MissionData> m_missions;
  public Sprite m_iconCollection;
  public Sprite m_screenshotBackground;
  public Sprite m_spriteMinigameFreeRetry;
  public Sprite m_spriteMinigameEndFreeRetry;
  public Sprite m_spriteMinigame;
  public Sprite m_spriteMinigameEnd;
  public Sprite m_iconMinigameFreeRetry;
  public Sprite m_iconMinigame;
  public SpriteAtlas m_skinAtlas;
}
