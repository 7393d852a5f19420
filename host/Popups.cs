// The popups and cards of SceneGame's menu, and the skin displays they spawn.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Holds the builders of the menu's popups and cards, along with the small parts they share: a
    /// localized label, the coin counter, the reward burst, the mission readout and the skin
    /// readout. Each builder returns the object or component it made, and callers go on wiring
    /// fields onto it. Gift and MissionScreens.RewardPopup take the Animator that Coins puts on the
    /// popup and add their Claim clips to it, so Coins has to run first. SceneGame.Register names
    /// Gift, SkinUnlocked and SkinDisplay as prefabs.
    /// </summary>
    public static class Popups
    {
        /// <summary>A text that shows a language key's text.</summary>
        public static Text Label(string p_name, Transform p_parent, string p_key)
        {
            // The text starts empty; the Localize component added next holds both the key and the
            // Text it fills.
            Text text = Build.Text(p_name, p_parent);
            Localize localize = text.gameObject.AddComponent<Localize>();
            localize.m_text = text;
            localize.m_key = p_key;
            return text;
        }

        /// <summary>The coins that fly out when a reward is paid.</summary>
        public static GenerateItem RewardFX(Transform p_parent)
        {
            GenerateItem fx = Build.UI("RewardFX", p_parent).AddComponent<GenerateItem>();
            // The item is the "RewardItem" prefab, which SceneGame.Register builds as a bare
            // Image.
            fx.m_item = Resources.Load<GameObject>("RewardItem");
            fx.m_count = 5;
            return fx;
        }

        /// <summary>A popup's coins, shown from the first currency update on.</summary>
        public static CurrencyDisplay Coins(GameObject p_popup)
        {
            CurrencyDisplay currency = p_popup.AddComponent<CurrencyDisplay>();
            // The Animator goes on the popup root, not on the text, so Gift and
            // MissionScreens.RewardPopup add their Claim clips to this same Animator.
            currency.m_animator = p_popup.AddComponent<Animator>();
            currency.m_text = Build.Text("Currency", p_popup.transform);
            currency.m_disableInit = true;
            return currency;
        }

        /// <summary>A mission's title, text and progress, on p_owner.</summary>
        public static MissionDataDisplay MissionDisplay(GameObject p_owner)
        {
            MissionDataDisplay display = p_owner.AddComponent<MissionDataDisplay>();
            display.m_title = Build.Text("Title", p_owner.transform);
            display.m_text = Build.Text("Text", p_owner.transform);
            display.m_progressText = Build.Text("Progress", p_owner.transform);
            display.m_progressBar = Build.UI("ProgressBar", p_owner.transform).AddComponent<Slider>();
            // Fill and Completed are children of the slider's object, so when the bar is inactive
            // both are too.
            display.m_progressFill = Build.UI("Fill", display.m_progressBar.transform);
            display.m_progressCompleted = Build.UI("Completed", display.m_progressBar.transform);
            return display;
        }

        /// <summary>The menu's card of the current mission.</summary>
        public static MissionController MissionCard(Transform p_parent)
        {
            GameObject card = Build.UI("MissionCard", p_parent);
            // The card's MissionController gets a MissionDisplay built on the same object.
            // SceneGame.Ui makes two such cards, one in the menu panel and one in the Mission
            // object.
            MissionController controller = card.AddComponent<MissionController>();
            controller.m_missionDisplay = MissionDisplay(card);
            return controller;
        }

        /// <summary>A reward popup: the coins and the reward, closed by its button.</summary>
        public static GameObject Reward(string p_name)
        {
            GameObject popup = Build.Canvas(p_name);
            Coins(popup);
            // The RewardDisplay sits on the popup root and writes into the Reward text.
            popup.AddComponent<RewardDisplay>().m_reward = Build.Text("Reward", popup.transform);
            // Close is wired to a Popup added on the root, so the click command reaches it as
            // Popup.Close.
            Build.Button("Close", popup.transform, popup.AddComponent<Popup>(), "Close");
            return popup;
        }

        /// <summary>The daily gift popup of the menu.</summary>
        public static GameObject Gift()
        {
            GameObject popup = Build.Canvas("PopupGift");
            CurrencyDisplay currency = Coins(popup);
            Label("Title", popup.transform, "gift.title");
            GiftController gift = popup.AddComponent<GiftController>();
            gift.m_animator = currency.m_animator;
            gift.m_rootClaim = Build.UI("Claim", popup.transform);
            Build.Button("ClaimButton", gift.m_rootClaim.transform, gift, "Claim");
            // Unlike MissionScreens.RewardPopup, which starts its Reward and Buttons roots
            // inactive, this popup builds Claim, Reward and Buttons active.
            gift.m_rootReward = Build.UI("Reward", popup.transform);
            gift.m_animator.AddClip("Claim", gift.m_rootClaim, false);
            gift.m_animator.AddClip("Claim", gift.m_rootReward, true);
            popup.AddComponent<RewardDisplay>().m_reward = Build.Text("Amount", gift.m_rootReward.transform);
            gift.m_rewardFX = RewardFX(popup.transform);
            gift.m_buttonRoot = Build.UI("Buttons", popup.transform);
            // The offer starts inactive and is typed DailyGift, where the mission popup's offer is
            // typed Mission.
            gift.m_buttonDoubleReward = Build.UI("DoubleReward", gift.m_buttonRoot.transform, false);
            DoubleReward doubleReward = gift.m_buttonDoubleReward.AddComponent<DoubleReward>();
            doubleReward.m_type = DoubleRewardType.DailyGift;
            doubleReward.m_label = Build.Text("Label", gift.m_buttonDoubleReward.transform);
            Build.Button("WatchButton", gift.m_buttonDoubleReward.transform, doubleReward, "Watch");
            // Continue is wired to this popup's only Popup component. Unlike the mission popup's
            // Continue, it does not start hidden and leaves m_blur as it is.
            gift.m_buttonContinue = Build.Button("Continue", popup.transform, popup.AddComponent<Popup>(), "Close").gameObject;
            // The timer starts inactive, so show skips it and its text until it is turned on.
            gift.m_nextTimer = Build.UI("NextTimer", popup.transform, false);
            gift.m_nextTimer.AddComponent<NextGiftTimer>().m_text = Build.Text("Text", gift.m_nextTimer.transform);
            return popup;
        }

        /// <summary>The popup of a skin just unlocked: its display, select and share, and close.</summary>
        public static GameObject SkinUnlocked()
        {
            GameObject popup = Build.Canvas("SkinUnlocked");
            SkinSettingDisplay(popup);
            SkinSelection selection = popup.AddComponent<SkinSelection>();
            Build.Button("SelectButton", popup.transform, selection, "Select");
            // GetComponent finds the display only because SkinSettingDisplay(popup) ran above, so
            // that call has to stay before this line.
            Build.Button("ShareButton", popup.transform, popup.GetComponent<SkinSettingDisplay>(), "Share");
            Build.Button("Close", popup.transform, popup.AddComponent<Popup>(), "Close");
            return popup;
        }

        /// <summary>A skin's name, rarity, hint and new badge, with its bird display, on p_owner.</summary>
        public static SkinSettingDisplay SkinSettingDisplay(GameObject p_owner)
        {
            // The component goes on p_owner itself, and its texts, badge and skin root are built
            // as direct children of that same object.
            SkinSettingDisplay display = p_owner.AddComponent<SkinSettingDisplay>();
            display.m_name = Build.Text("Name", p_owner.transform);
            display.m_rarity = Build.Text("Rarity", p_owner.transform);
            display.m_specialHint = Build.Text("Hint", p_owner.transform);
            display.m_new = Build.UI("New", p_owner.transform, false);
            display.m_skinDisplayRoot = Build.UI("Skin", p_owner.transform).transform;
            return display;
        }

        /// <summary>A bird drawn in the UI.</summary>
        public static GameObject SkinDisplay()
        {
            // A parentless UI root whose Image parts, Body, Wing1 and Wing2, mirror the
            // SpriteRenderer parts of SceneGame's Bird prefab.
            GameObject go = Build.UI("SkinDisplay", null);
            SkinDisplay display = go.AddComponent<SkinDisplay>();
            display.m_imageBody = Build.Image("Body", go.transform);
            display.m_imageWing1 = Build.Image("Wing1", go.transform);
            display.m_imageWing2 = Build.Image("Wing2", go.transform);
            return go;
        }
    }
}
