// The hook minigame's scene and the prefabs that its scripts load: the skins in their slots, the hook, the retry offer and the skin popup.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class SceneMinigame
    {
        // World layout (the camera shows 18 x 32 units): the hook swings at the top, the six skin slots
        // lie below it, the skin to win sits at the bottom.
        public const float HookY = 11.5f;
        const float FirstSlotY = 9.5f;
        const float SlotSpacing = 3.5f;
        const int SlotCount = 6;
        const float NewSkinY = -12f;

        public static void Create()
        {
            GameObject camera = Build.Object("Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.AddComponent<Camera>().orthographicSize = 16f;
            camera.AddComponent<AudioListener>();

            MinigameSystem system = Build.Add<MinigameSystem>("MinigameSystem");
            system.m_minigameSkinRoot = new System.Collections.Generic.List<Transform>();
            for (int i = 0; i < SlotCount; i++)
            {
                Transform root = Build.Object("MinigameSkinRoot" + i).transform;
                root.position = new Vector3(0f, FirstSlotY - i * SlotSpacing, 0f);
                system.m_minigameSkinRoot.Add(root);
            }
            system.m_minigameNewSkinRoot = Build.Object("MinigameNewSkinRoot").transform;
            system.m_minigameNewSkinRoot.position = new Vector3(0f, NewSkinY, 0f);
            system.m_feedbackMinigame = Resources.Load<GameObject>("FeedbackMinigame");
            system.m_popupNewSkin = Resources.Load<GameObject>("PopupNewSkin");

            MinigameHook hook = Build.Add<MinigameHook>("Hook");
            // It swings right from the left at 5 units a second: over the skin to win when the dive opens, a second after the start.
            hook.transform.position = new Vector3(-5f, HookY, 0f);
            hook.m_sprite = hook.gameObject.AddComponent<SpriteRenderer>();
            hook.m_newSkinRoot = system.m_minigameNewSkinRoot;

            Transform canvas = Build.Canvas("Canvas").transform;

            GameObject menu = Build.UI("Menu", canvas);
            system.m_menu = menu;
            Text currencyText = Build.Text("Currency", menu.transform);
            CurrencyDisplay currency = currencyText.gameObject.AddComponent<CurrencyDisplay>();
            currency.m_text = currencyText;
            currency.m_animator = currency.gameObject.AddComponent<Animator>();
            Button hookButton = Build.Button("HookButton", menu.transform, system, "TriggerDive");
            system.m_hookButtonDisplay = Display(hookButton, true);
            system.m_hookIcon = Build.Image("HookIcon", hookButton.transform);

            Build.Add<AdSystem>("AdSystem");
            Build.Add<LocalNotificationSystem>("LocalNotificationSystem");
            BlurSystem blur = Build.Add<BlurSystem>("BlurSystem");
            blur.m_blur = Build.Image("Blur", canvas).gameObject;
            blur.m_blur.SetActive(false);

            GameObject retry = Build.UI("Retry", canvas, false);
            system.m_retry = retry;
            system.m_retryCounter = Build.Text("RetryCounter", retry.transform, "9");
            system.m_retryButtons = Build.UI("RetryButtons", retry.transform);
            Button retryPay = Build.Button("RetryPay", system.m_retryButtons.transform, system, "RetryPay");
            system.m_retryButtonDisplay = Display(retryPay, false);
            system.m_retryPrice = Build.Text("RetryPrice", retryPay.transform);
            system.m_retryAdButtonDisplay = Display(Build.Button("RetryAd", system.m_retryButtons.transform, system, "RetryAd"), false);
            system.m_retryFree = Build.Button("RetryFree", retry.transform, system, "RetryFree").gameObject;
            Build.Button("CloseRetry", retry.transform, system, "CloseRetry");
        }

        /// <summary>The menu's way into the minigame (in SceneGame): the coins toward it, the next skin and the button that opens it.</summary>
        public static MinigameController MenuButton(Transform p_parent)
        {
            GameObject root = Build.UI("Minigame", p_parent);
            MinigameController minigame = root.AddComponent<MinigameController>();
            minigame.m_progress = Build.Text("Progress", root.transform);
            minigame.m_nextSkin = Build.UI("NextSkin", root.transform).transform;
            minigame.m_button = Build.Button("OpenButton", root.transform, minigame, "OpenMinigame").gameObject;
            return minigame;
        }

        static ButtonDisplay Display(Button p_button, bool p_large)
        {
            ButtonDisplay display = p_button.gameObject.AddComponent<ButtonDisplay>();
            display.m_background = p_button.GetComponent<Image>();
            display.m_large = p_large;
            return display;
        }
    }

    /// <summary>The prefabs that the minigame's scripts load by path.</summary>
    public static class MinigamePrefabs
    {
        public static void Register()
        {
            Resources.RegisterPrefab("MinigameSkin", () => Skin("MinigameSkin", true));
            Resources.RegisterPrefab("MinigameNewSkin", () => Skin("MinigameNewSkin", false));
            Resources.RegisterPrefab("MinigameNew", New);
            Resources.RegisterPrefab("FeedbackMinigame", () => Build.Add<FollowTarget>("FeedbackMinigame").gameObject);
            Resources.RegisterPrefab("PopupNewSkin", PopupNewSkin);
            Resources.RegisterPrefab("NextSkinDisplay", () => Build.Image("NextSkinDisplay", null).gameObject);
        }

        /// <summary>A skin in the world: the moving ones in the slots, the standing one to win at the bottom.</summary>
        static GameObject Skin(string p_name, bool p_move)
        {
            MinigameSkin skin = Build.Add<MinigameSkin>(p_name);
            skin.m_transform = skin.transform;
            skin.m_move = p_move;
            skin.m_new = Resources.Load<GameObject>("MinigameNew");
            skin.m_root = Build.Object("Root", skin.transform).transform;
            skin.m_root.localPosition = new Vector3(0f, 1.5f, 0f);

            SkinDisplay display = Build.Add<SkinDisplay>("SkinDisplay", skin.transform);
            display.m_spriteBody = Build.Add<SpriteRenderer>("Body", display.transform);
            display.m_spriteWing1 = Build.Add<SpriteRenderer>("Wing1", display.transform);
            display.m_spriteWing2 = Build.Add<SpriteRenderer>("Wing2", display.transform);
            skin.m_skinDisplay = display;
            return skin.gameObject;
        }

        /// <summary>The "new" marker over a skin not yet owned.</summary>
        static GameObject New()
        {
            GameObject marker = Build.Canvas("New");
            marker.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            marker.AddComponent<Image>();
            marker.AddComponent<FollowTarget>();
            return marker;
        }

        /// <summary>The popup of the skin caught: its name and rarity, select it, or go back.</summary>
        static GameObject PopupNewSkin()
        {
            GameObject popup = Build.Canvas("PopupNewSkin");
            Popups.SkinSettingDisplay(popup);
            SkinSelection selection = popup.AddComponent<SkinSelection>();
            LoadScene back = popup.AddComponent<LoadScene>();
            back.m_sceneName = "SceneGame";
            back.m_autoLoad = 10f; // issue 8: left alone, the popup goes back to the game by itself

            // Back last, so that `click LoadScene.Load` finds the back button on top, not the one that also selects.
            Button select = Build.Button("SelectButton", popup.transform, selection, "Select");
            select.onClick.AddPersistentListener(back, "Load", null);
            Build.Button("BackButton", popup.transform, back, "Load");
            return popup;
        }
    }
}
