// The game-over prefab: the after-game menu with its cards (one shown at a time by InfoStack), the best-score
// popup and the store offers.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the game-over screen in code: each node is created by name, and every script field
    /// that the screen's components read is assigned here.
    /// </summary>
    public static class GameOverScreen
    {
        /// <summary>
        /// Nodes come in two groups under the canvas. First is the menu, with restart, the card
        /// stack, share and leaderboard. Then come the best-score, no-ads and bundle popups, each
        /// closed through GameOver.ClosePopups.
        /// </summary>
        public static GameObject Build()
        {
            GameObject screen = Host.Build.Canvas("GameOver");
            GameOver gameOver = screen.AddComponent<GameOver>();
            // The background and the three popups get false as the third argument, as every card
            // does, while Menu, Cards and Bottom do not. In test Offer, RestartButton shows only
            // when neither offer popup does, so an offer takes the menu's place.
            gameOver.m_backgroundLayer = Host.Build.UI("BackgroundLayer", screen.transform, false);
            gameOver.m_animation = screen.AddComponent<Animation>();

            gameOver.m_menu = Host.Build.UI("Menu", screen.transform);
            // Restart reloads SceneGame through this LoadScene. The button's last argument is a
            // method name as a string, which the tests click as "LoadScene.Load", so renaming Load
            // means changing this string too.
            LoadScene restart = gameOver.m_menu.AddComponent<LoadScene>();
            restart.m_sceneName = "SceneGame";
            Host.Build.Button("RestartButton", gameOver.m_menu.transform, restart, "Load");
            // Each card is built under the shared Cards node and stored in its own InfoStack
            // field. InfoStack only receives controllers here; nothing in this method picks which
            // card shows.
            InfoStack stack = gameOver.m_menu.AddComponent<InfoStack>();
            Transform cards = Host.Build.UI("Cards", gameOver.m_menu.transform).transform;
            stack.m_missionController = MissionCard(cards);
            stack.m_giftController = GiftCard(cards);
            stack.m_adRewardController = AdRewardCard(cards);
            stack.m_minigameController = MinigameCard(cards);
            stack.m_promote = PromoteCard(cards);
            stack.m_shareScreenshot = ShareCard(cards);
            // The share button calls ShareScore on the share card's ScreenshotController, so
            // ShareCard must be built on the line above first. The ButtonBlink goes on the
            // button's own object and is kept in InfoStack.
            stack.m_shareButton = Host.Build.Button("ShareButton", gameOver.m_menu.transform, stack.m_shareScreenshot, "ShareScore").gameObject.AddComponent<ButtonBlink>();
            gameOver.m_bottom = Host.Build.UI("Bottom", gameOver.m_menu.transform);
            // This overload is given no target object, only the component type Leaderboard and its
            // method Open.
            Host.Build.Button<Leaderboard>("LeaderboardButton", gameOver.m_bottom.transform, "Open");

            gameOver.m_bestScore = Host.Build.UI("BestScorePopup", screen.transform, false);
            // Label texts are keys turned into text elsewhere: the tests see the key
            // gameover.bundle shown as "Title: Special bundle".
            Popups.Label("Title", gameOver.m_bestScore.transform, "gameover.bestscore");
            Host.Build.Button("Continue", gameOver.m_bestScore.transform, gameOver, "ClosePopups");

            gameOver.m_noAds = Host.Build.UI("NoAds", screen.transform, false);
            Popups.Label("Title", gameOver.m_noAds.transform, "gameover.noads");
            // Only an empty Text node is made for the price. The tests see it filled as "Price:
            // $0.99" for the bundle.
            gameOver.m_noAdsPrice = Host.Build.Text("Price", gameOver.m_noAds.transform);
            Host.Build.Button("BuyButton", gameOver.m_noAds.transform, gameOver, "PurchaseNoAds");
            Host.Build.Button("Close", gameOver.m_noAds.transform, gameOver, "ClosePopups");

            gameOver.m_bundle = Host.Build.UI("Bundle", screen.transform, false);
            Popups.Label("Title", gameOver.m_bundle.transform, "gameover.bundle");
            gameOver.m_bundlePrice = Host.Build.Text("Price", gameOver.m_bundle.transform);
            // Both of the bundle's skin nodes are wrapped by SkinSettingDisplay and kept on
            // GameOver. Test Offer gives the bundle only while the save lacks its skins.
            gameOver.m_doubleMinigame = Popups.SkinSettingDisplay(Host.Build.UI("DoubleMinigame", gameOver.m_bundle.transform));
            gameOver.m_doubleCurrency = Popups.SkinSettingDisplay(Host.Build.UI("DoubleCurrency", gameOver.m_bundle.transform));
            Host.Build.Button("BuyButton", gameOver.m_bundle.transform, gameOver, "PurchaseBundle");
            Host.Build.Button("Close", gameOver.m_bundle.transform, gameOver, "ClosePopups");
            return screen;
        }

        /// <summary>The mission card: its progress filling from the round's start, the popup of a mission done, and replace.</summary>
        static MissionController MissionCard(Transform p_parent)
        {
            GameObject card = Host.Build.UI("MissionCard", p_parent, false);
            MissionController mission = card.AddComponent<MissionController>();
            mission.m_animation = card.AddComponent<Animation>();
            mission.m_missionDisplay = Popups.MissionDisplay(card);
            // The flag is set on the display right after Popups.MissionDisplay creates it, and the
            // AudioSource built below becomes the display's sound output.
            mission.m_missionDisplay.m_animated = true;
            mission.m_missionDisplay.m_audioSource = Host.Build.Audio("AudioSource", card.transform);
            // The controller keeps the Replace button's GameObject rather than its Button; the
            // click itself still calls Replace on this controller.
            mission.m_buttonReplace = Host.Build.Button("ReplaceButton", card.transform, mission, "Replace").gameObject;
            // The reward popup is built by MissionScreens with no parent given here, so it is not
            // placed under the card.
            mission.m_popup = MissionScreens.RewardPopup();
            return mission;
        }

        /// <summary>The gift card: the time to the next gift and the reminder.</summary>
        static GiftController GiftCard(Transform p_parent)
        {
            GameObject card = Host.Build.UI("GiftCard", p_parent, false);
            GiftController gift = card.AddComponent<GiftController>();
            gift.m_text = Host.Build.Text("Text", card.transform);
            gift.m_reminder = Host.Build.UI("Reminder", card.transform);
            // The remind button is a child of the Reminder node. The tests see neither Reminder
            // nor its button after RegisterPush.
            Popups.Label("Text", Host.Build.Button("RemindButton", gift.m_reminder.transform, gift, "RegisterPush").transform, "gift.remind");
            return gift;
        }

        /// <summary>The rewarded-coins card.</summary>
        static AdRewardController AdRewardCard(Transform p_parent)
        {
            GameObject card = Host.Build.UI("AdRewardCard", p_parent, false);
            AdRewardController reward = card.AddComponent<AdRewardController>();
            reward.m_label = Host.Build.Text("Label", card.transform);
            // Two AdRewardControllers are used. One sits on the card, and WatchButton calls its
            // Watch. The other sits on the popup built by Popups.Reward and gets that popup's
            // Animator, Close child and reward effect. The tests see copies named
            // PopupAdReward(Clone).
            reward.m_popup = Popups.Reward("PopupAdReward");
            AdRewardController claim = reward.m_popup.AddComponent<AdRewardController>();
            claim.m_animator = reward.m_popup.GetComponent<Animator>();
            // If Popups.Reward makes no child named Close, Transform.Find gives null and this line
            // throws.
            claim.m_buttonContinue = reward.m_popup.transform.Find("Close").gameObject;
            claim.m_rewardFX = Popups.RewardFX(reward.m_popup.transform);
            Host.Build.Button("WatchButton", card.transform, reward, "Watch");
            return reward;
        }

        /// <summary>The minigame card: the coins toward the next minigame and the button that opens it.</summary>
        static MinigameController MinigameCard(Transform p_parent)
        {
            GameObject card = Host.Build.UI("MinigameCard", p_parent, false);
            MinigameController minigame = card.AddComponent<MinigameController>();
            minigame.m_progress = Host.Build.Text("Progress", card.transform);
            minigame.m_progressBar = Host.Build.UI("ProgressBar", card.transform).AddComponent<Slider>();
            minigame.m_priceMinigame = Host.Build.Text("Price", card.transform);
            minigame.m_button = Host.Build.Button("OpenButton", card.transform, minigame, "OpenMinigame").gameObject;
            minigame.m_buttonDisplay = minigame.m_button.AddComponent<ButtonDisplay>();
            // ButtonDisplay draws on the Image that Host.Build.Button put on the button;
            // GetComponent gives null if there is none.
            minigame.m_buttonDisplay.m_background = minigame.m_button.GetComponent<Image>();
            minigame.m_nextSkin = Host.Build.UI("NextSkin", card.transform).transform;
            return minigame;
        }

        /// <summary>The promote card: a locked skin and what unlocks it.</summary>
        static Promote PromoteCard(Transform p_parent)
        {
            GameObject card = Host.Build.UI("PromoteCard", p_parent, false);
            Promote promote = card.AddComponent<Promote>();
            promote.m_display = Popups.SkinSettingDisplay(Host.Build.UI("Skin", card.transform));
            // Both lock buttons call the same Unlock method and pass no argument, so the click
            // does not tell Unlock which lock it came from.
            promote.m_lockedFacebook = Host.Build.Button("LockedFacebook", card.transform, promote, "Unlock").gameObject;
            Popups.Label("Text", promote.m_lockedFacebook.transform, "info.facebook");
            promote.m_lockedGame = Host.Build.Button("LockedGame", card.transform, promote, "Unlock").gameObject;
            promote.m_iconGame = Host.Build.Image("Icon", promote.m_lockedGame.transform);
            promote.m_infoDownloadGame = Popups.Label("InfoDownloadGame", card.transform, "info.downloadgame").gameObject;
            promote.m_infoRateGame = Popups.Label("InfoRateGame", card.transform, "info.rateus").gameObject;
            promote.m_infoFacebook = Popups.Label("InfoFacebook", card.transform, "info.facebook").gameObject;
            // The real-money and coin pay buttons share the parent LockedPayRoot, kept as
            // m_lockedRootPay. Each has its own Price text inside it.
            promote.m_lockedRootPay = Host.Build.UI("LockedPayRoot", card.transform);
            promote.m_lockedPay = Host.Build.Button("LockedPay", promote.m_lockedRootPay.transform, promote, "Pay").gameObject;
            promote.m_lockedPrice = Host.Build.Text("Price", promote.m_lockedPay.transform);
            promote.m_lockedPayCurrency = Host.Build.Button("LockedPayCurrency", promote.m_lockedRootPay.transform, promote, "PayCurrency").gameObject;
            promote.m_lockedCurrencyPrice = Host.Build.Text("Price", promote.m_lockedPayCurrency.transform);
            // The coin button's look comes from the collection screen's helper, so this button
            // matches the one built there.
            promote.m_buttonPayCurrency = CollectionScreen.PayCurrencyLook(promote.m_lockedPayCurrency);
            promote.m_doubleMinigame = Popups.Label("DoubleMinigame", card.transform, "info.doubleminigame").gameObject;
            promote.m_doubleCurrency = Popups.Label("DoubleCurrency", card.transform, "info.doublecurrency").gameObject;
            return promote;
        }

        /// <summary>The share card: the round's screenshot in a preview.</summary>
        static ScreenshotController ShareCard(Transform p_parent)
        {
            GameObject card = Host.Build.UI("ShareCard", p_parent, false);
            ScreenshotController share = card.AddComponent<ScreenshotController>();
            // PreviewRoot and Preview are siblings under the card, not nested. The Image goes
            // inside Preview's RectTransform, which the controller keeps as m_preview.
            share.m_previewRoot = Host.Build.UI("PreviewRoot", card.transform).transform;
            share.m_preview = Host.Build.UI("Preview", card.transform).GetComponent<RectTransform>();
            share.m_image = Host.Build.Image("Image", share.m_preview);
            // The share layout is read from Resources by name; Resources.Load gives null when no
            // asset named ShareScore exists.
            share.m_share = Resources.Load<GameObject>("ShareScore");
            return share;
        }
    }
}
