// The skin collection: the menu's collection and follow-link buttons, the collection popup (a carousel of skin cells,
// the page's skin and what unlocks it, the no-ads offer, selection and the store) and its cell prefabs.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the skin collection in two places: Buttons adds the collection and follow buttons to
    /// the menu's bar, and the Popup, SkinCell and NoAdsCell factories make the prefabs that
    /// Register names. Register has to run before anything loads those names, as it does in
    /// SceneGame.Register ahead of the menu being built. One Collection component holds every part
    /// of the popup, from the carousel and cell templates to the locked-skin buttons, and those
    /// buttons call back into it. Player's show, click and swipe commands reach the popup through
    /// this layout.
    /// </summary>
    public static class CollectionScreen
    {
        public static void Register()
        {
            Resources.RegisterPrefab("Collection", Popup);
            Resources.RegisterPrefab("SkinCell", SkinCell);
            Resources.RegisterPrefab("NoAdsCell", NoAdsCell);
        }

        /// <summary>The menu's bottom-bar buttons: the collection popup with its new-skin badge, and the link that unlocks the follow skin.</summary>
        public static void Buttons(Transform p_bar)
        {
            // Build.Button<Popup> puts the Popup script on the button's own object and wires its
            // DisplayPopup to it, so the click command names this button Popup.DisplayPopup.
            Popup collection = Build.Button<Popup>("CollectionButton", p_bar, "DisplayPopup");
            // This loads the popup by the name Register gave its factory.
            collection.m_popup = Resources.Load<GameObject>("Collection");
            // Without a carousel, the Collection only shows the new-skin badge.
            collection.gameObject.AddComponent<Collection>().m_alert = Build.UI("Alert", collection.transform, false);
            Build.Button<OpenSkinUrl>("FollowButton", p_bar, "Open").m_skin = Bloop.Game.Data.m_skins.Find(s => s.m_availability == Availability.Facebook);
        }

        /// <summary>A coin-price button's look (ButtonDisplay): its "Disabled" mark shows while the animator's "Disable" bool is set.</summary>
        public static ButtonDisplay PayCurrencyLook(GameObject p_button)
        {
            // The button must come from Build.Button, because Wire has already added the Image
            // that GetComponent picks up as the background.
            ButtonDisplay display = p_button.AddComponent<ButtonDisplay>();
            display.m_background = p_button.GetComponent<Image>();
            p_button.AddComponent<Animator>().AddClip("Disable", Build.UI("Disabled", p_button.transform, false), true);
            return display;
        }

        static GameObject Popup()
        {
            GameObject popup = Build.Canvas("Collection");
            Collection collection = popup.AddComponent<Collection>();
            collection.m_counter = Build.Text("Counter", popup.transform);

            GameObject scroll = Build.UI("Scroll", popup.transform);
            ScrollRect rect = scroll.AddComponent<ScrollRect>();
            // The Content rect is both the ScrollRect's content and the Collection's cell root,
            // and Player.Swipe moves this same content to drag the carousel.
            rect.content = Build.UI("Content", scroll.transform).GetComponent<RectTransform>();
            collection.m_root = rect.content;
            // The snap must share the ScrollRect's object, because Swipe finds the snap first and
            // then asks that object for its ScrollRect.
            collection.m_horizontalScrollSnap = scroll.AddComponent<HorizontalScrollSnap>();
            // Swipe shifts the content by whole multiples of this step: going from page 0 to page
            // 2 moves the content 800 units left before the drag ends.
            collection.m_horizontalScrollSnap.PageStep = 400;
            collection.m_prefabCell = Resources.Load<GameObject>("SkinCell");
            collection.m_prefabCellNoAds = Resources.Load<GameObject>("NoAdsCell");

            collection.m_noAds = Build.UI("NoAds", popup.transform);
            Popups.Label("Title", collection.m_noAds.transform, "gameover.noads");
            collection.m_new = Build.UI("New", popup.transform, false);
            GameObject skin = Build.UI("Skin", popup.transform);
            collection.m_display = skin.AddComponent<SkinSettingDisplay>();
            collection.m_display.m_name = Build.Text("Name", skin.transform);
            collection.m_display.m_rarity = Build.Text("Rarity", skin.transform);
            collection.m_display.m_skinDisplayRoot = Build.UI("Bird", skin.transform).transform;
            collection.m_description = Build.Text("Description", popup.transform);

            collection.m_locked = Build.UI("Locked", popup.transform);
            collection.m_progressionSlider = Build.UI("ProgressBar", collection.m_locked.transform).AddComponent<Slider>();
            collection.m_progressionText = Build.Text("Progress", collection.m_locked.transform);
            // LockedFacebook and LockedGame both call Collection.Unlock. A click of
            // Collection.Unlock with no number presses the shown one with the highest instance id,
            // while a number picks one in show's order.
            collection.m_lockedFacebook = Build.Button("LockedFacebook", popup.transform, collection, "Unlock").gameObject;
            collection.m_lockedGame = Build.Button("LockedGame", popup.transform, collection, "Unlock").gameObject;
            collection.m_lockedGameIcon = Build.Image("Icon", collection.m_lockedGame.transform);
            collection.m_lockedPay = Build.Button("LockedPay", popup.transform, collection, "Pay").gameObject;
            collection.m_lockedPrice = Build.Text("Price", collection.m_lockedPay.transform);
            collection.m_lockedPayCurrency = Build.Button("LockedPayCurrency", popup.transform, collection, "PayCurrency").gameObject;
            collection.m_lockedCurrencyPrice = Build.Text("Price", collection.m_lockedPayCurrency.transform);
            collection.m_buttonPayCurrency = PayCurrencyLook(collection.m_lockedPayCurrency);

            collection.m_play = Build.UI("Play", popup.transform);
            Build.Button("SelectButton", collection.m_play.transform, collection, "SelectSkin");
            Build.Button("RandomButton", popup.transform, collection, "SelectRandom");
            Build.Button<RestorePurchase>("RestoreButton", popup.transform, "Reset");
            // Because the method starts with Close, Wire marks this button's AudioClick as
            // negative.
            Build.Button("Close", popup.transform, popup.AddComponent<Popup>(), "Close");
            return popup;
        }

        /// <summary>A carousel page: the skin's picture, a silhouette while it is locked.</summary>
        static GameObject SkinCell()
        {
            // Has no parent and no Canvas, so show lists it only when it ends up under a canvas.
            GameObject cell = Build.UI("SkinCell", null);
            SkinSettingDisplay display = cell.AddComponent<SkinSettingDisplay>();
            display.m_image = cell.AddComponent<Image>();
            display.m_displayUnknownState = true;
            display.m_colorUnknownState = Color.gray;
            return cell;
        }

        /// <summary>The no-ads offer's page.</summary>
        static GameObject NoAdsCell()
        {
            GameObject cell = Build.UI("NoAdsCell", null);
            Build.Image("Icon", cell.transform);
            return cell;
        }
    }
}
