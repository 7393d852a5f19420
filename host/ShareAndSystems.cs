// The share layouts (the score's and the UI settings' "ShareSkin"), the menu's bottom bar (sound switches, credits,
// leaderboard), the credits popup and its cells, and the level's thunder clouds.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class ShareAndSystems
    {
        public static void Register()
        {
            Resources.RegisterPrefab("ShareScore", ShareScore);
            Resources.RegisterPrefab("ShareSkin", ShareSkin);
            Resources.RegisterPrefab("Credits", Credits);
            Resources.RegisterPrefab("CreditsCell", CreditsCell);
            Resources.RegisterPrefab("CloudThunder", CloudThunder);
        }

        /// <summary>The menu's bottom bar: music and effects switches, credits and leaderboard.</summary>
        public static void BottomBar(Transform p_bar)
        {
            Mute music = Build.Button<Mute>("MuteMusic", p_bar, "SwitchMute");
            music.m_type = MuteType.Music;
            Mute sfx = Build.Button<Mute>("MuteSFX", p_bar, "SwitchMute");
            sfx.m_type = MuteType.SFX;
            foreach (Mute mute in new[] { music, sfx })
            {
                mute.m_image = mute.GetComponent<Image>();
                mute.m_on = Resources.Load<Sprite>(mute.name + "On");
                mute.m_off = Resources.Load<Sprite>(mute.name + "Off");
            }
            Build.Button<Popup>("CreditsButton", p_bar, "DisplayPopup").m_popup = Resources.Load<GameObject>("Credits");
            Build.Button<Leaderboard>("LeaderboardButton", p_bar, "Open");
        }

        /// <summary>Thunder clouds across the level's flight line, between the stars.</summary>
        public static void ThunderClouds(Transform p_level)
        {
            for (int i = 0; i < 3; i++)
            {
                Object.Instantiate(Resources.Load<GameObject>("CloudThunder"), new Vector3(14.5f + 12f * i, 0.5f, 0f), Quaternion.identity, p_level).name = "CloudThunder";
            }
        }

        static GameObject CloudThunder()
        {
            GameObject go = Build.Object("CloudThunder");
            go.AddComponent<SpriteRenderer>().sharedMaterial = Resources.Load<Material>("Object");
            CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
            collider.radius = 0.8f;
            collider.isTrigger = true;
            go.AddComponent<CloudThunder>();
            return go;
        }

        /// <summary>The score's share picture: the round's screenshot and the score, seen by its own camera.</summary>
        static GameObject ShareScore()
        {
            GameObject layout = Build.Canvas("ShareScore");
            layout.AddComponent<Camera>();
            ScreenshotController screenshot = layout.AddComponent<ScreenshotController>();
            screenshot.m_image = Build.Image("Screenshot", layout.transform);
            ScoreDisplay score = Build.Text("Score", layout.transform).gameObject.AddComponent<ScoreDisplay>();
            score.m_text = score.GetComponent<Text>();
            return layout;
        }

        /// <summary>A skin's share picture, seen by its own camera; it renders to the capture only, and puts itself away.</summary>
        static GameObject ShareSkin()
        {
            GameObject layout = Build.Canvas("ShareSkin");
            layout.AddComponent<Camera>();
            Popups.SkinSettingDisplay(layout);
            layout.AddComponent<ReleaseAfterDelay>().m_delay = 1f;
            return layout;
        }

        /// <summary>The credits popup: a cell per link of the game asset, and close.</summary>
        static GameObject Credits()
        {
            GameObject popup = Build.Canvas("Credits");
            CreditsDisplay credits = popup.AddComponent<CreditsDisplay>();
            credits.m_root = Build.UI("Links", popup.transform).transform;
            credits.m_cell = Resources.Load<GameObject>("CreditsCell");
            Build.Button("Close", popup.transform, popup.AddComponent<Popup>(), "Close");
            return popup;
        }

        static GameObject CreditsCell()
        {
            OpenUrl cell = Build.Button<OpenUrl>("CreditsCell", null, "Open");
            cell.m_text = Build.Text("Name", cell.transform);
            return cell.gameObject;
        }
    }
}
