// SceneGame as the editor would have saved it: the systems, the round (controllers, flock, level, camera,
// background) and the menu and HUD; the prefabs that its scripts load or hold.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds SceneGame in code in a fixed order: Register names every prefab factory, then Build
    /// makes the systems, the UI canvas and the round. Register must come first because Ui, Round
    /// and the builders they call load prefabs by those names. Ui must come before Round because
    /// Round puts the tutorial and blood objects on the HUD that Ui returns. Show lists objects
    /// under a Canvas, so the world objects of the round appear there only through TextMesh texts,
    /// bird lines and playing sounds.
    /// </summary>
    public static class SceneGame
    {
        public static void Register()
        {
            // Factories are looked up by name. StrayBird's factory loads "Bird" itself and Star's
            // loads "Sparkle", so those names must be registered before those prefabs are built.
            Resources.RegisterPrefab("Bird", Bird);
            Resources.RegisterPrefab("Star", Star);
            Resources.RegisterPrefab("StrayBird", StrayBird);
            Resources.RegisterPrefab("Capture", Capture);
            Resources.RegisterPrefab("Death", Death);
            // Small prefabs are built inline as an empty object carrying the one script or Image
            // they need.
            Resources.RegisterPrefab("MissionObserver", () => Host.Build.Object("MissionObserver").AddComponent<MissionObserver>().gameObject);
            Resources.RegisterPrefab("Cloud", () => Host.Build.Object("Cloud").AddComponent<DestroyOnDistance>().gameObject);
            Resources.RegisterPrefab("Sparkle", () => Host.Build.Object("Sparkle").AddComponent<ReleaseAfterDelay>().gameObject);
            Resources.RegisterPrefab("PauseMenu", PauseMenuPrefab);
            Resources.RegisterPrefab("RewardItem", () => Host.Build.Image("RewardItem", null).gameObject);
            Resources.RegisterPrefab("PopupGift", Popups.Gift);
            Resources.RegisterPrefab("SkinUnlocked", Popups.SkinUnlocked);
            Resources.RegisterPrefab("SkinDisplay", Popups.SkinDisplay);
            Resources.RegisterPrefab("GameOver", GameOverScreen.Build);
            // This also registers the Collection prefabs, which CollectionScreen.Buttons loads
            // while Ui runs.
            CollectionScreen.Register();
        }

        public static void Build()
        {
            Systems();
            // Ui returns the HUD and passes the Blur layer back through its out parameter;
            // BlurSystem gets the blur and Round gets the HUD.
            Transform hud = Ui(out GameObject blur);
            Host.Build.Add<BlurSystem>("BlurSystem").m_blur = blur;
            Round(hud);
        }

        /// <summary>The systems that the scripts call as singletons; those that persist keep themselves.</summary>
        static void Systems()
        {
            // Music and SFX both come from Build.Audio, so neither plays on awake, and only the
            // music is set to loop.
            AudioSystem audio = Host.Build.Add<AudioSystem>("AudioSystem");
            audio.m_music = Host.Build.Audio("Music", audio.transform);
            audio.m_music.loop = true;
            audio.m_sfx = Host.Build.Audio("SFX", audio.transform);
            audio.m_mixer = new UnityEngine.Audio.AudioMixerGroup { name = "Paused" };

            SceneSystem scenes = Host.Build.Add<SceneSystem>("SceneSystem");
            // m_time is 0.3 and the curve is a straight ramp from (0, 0) to (1, 1), so halfway
            // along it gives 0.5.
            scenes.m_time = 0.3f;
            scenes.m_animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            // Each fade layer is built as its own root Canvas and then moved under SceneSystem,
            // keeping its local layout. It starts inactive so show skips it; once active, show
            // lists it only while its CanvasGroup alpha is at least 1/255.
            scenes.m_root = Host.Build.Canvas("Fade");
            scenes.m_root.transform.SetParent(scenes.transform, false);
            scenes.m_canvasGroup = scenes.m_root.AddComponent<CanvasGroup>();
            scenes.m_root.SetActive(false);
            // Flash follows the same steps as Fade: a root Canvas moved under SceneSystem, given a
            // CanvasGroup and started inactive.
            scenes.m_rootFlash = Host.Build.Canvas("Flash");
            scenes.m_rootFlash.transform.SetParent(scenes.transform, false);
            scenes.m_canvasGroupFlash = scenes.m_rootFlash.AddComponent<CanvasGroup>();
            scenes.m_rootFlash.SetActive(false);

            // These systems need no wiring: each is an object carrying its one script.
            Host.Build.Add<MissionSystem>("MissionSystem");
            Host.Build.Add<GiftSystem>("GiftSystem");
            Host.Build.Add<AdSystem>("AdSystem");
            Host.Build.Add<AdRewardSystem>("AdRewardSystem");
            Host.Build.Add<IAPSystem>("IAPSystem");
            Host.Build.Add<SocialGameSystem>("SocialGameSystem");
            Host.Build.Add<LocalNotificationSystem>("LocalNotificationSystem");
            Host.Build.Add<ScreenshotSystem>("ScreenshotSystem");
            Host.Build.Add<TrackingAnalytics>("TrackingAnalytics");
        }

        /// <summary>The controllers, the flock, the level, the camera and the background.</summary>
        static void Round(Transform p_hud)
        {
            GameController game = Host.Build.Add<GameController>("GameController");
            game.m_gameOver = Resources.Load<GameObject>("GameOver");
            // The tutorial image and its localized "menu.tap" label go on the HUD that Ui built.
            game.m_tuto = Host.Build.Image("Tuto", p_hud);
            Popups.Label("Text", game.m_tuto.transform, "menu.tap");
            game.m_blood = Host.Build.UI("Blood", p_hud).AddComponent<Animation>();

            Host.Build.Add<PlayerController>("PlayerController").gameObject.AddComponent<DisableOnPopup>();

            GameplayController gameplay = Host.Build.Add<GameplayController>("GameplayController");
            // Both curves are straight lines. m_coefSpeed runs from 1 at 0 to 2 at 1, giving 1.5
            // at 0.5; m_coefGravity runs from 1 at 1 to 1.5 at 2, giving 1.25 at 1.5.
            gameplay.m_coefSpeed = AnimationCurve.Linear(0f, 1f, 1f, 2f);
            gameplay.m_coefGravity = AnimationCurve.Linear(1f, 1f, 2f, 1.5f);
            gameplay.m_feedbackCapture = Resources.Load<GameObject>("Capture");
            gameplay.m_feedbackDeath = Resources.Load<GameObject>("Death");
            // MovePlayer is the parent of CameraFocus and, through it, of the camera, so moving
            // MovePlayer carries both.
            gameplay.m_movePlayer = Host.Build.Object("MovePlayer").transform;

            CameraFocus focus = Host.Build.Add<CameraFocus>("CameraFocus", gameplay.m_movePlayer);
            focus.m_minCameraSize = 5f;
            focus.m_maxCameraSize = 8f;
            focus.m_minOffset = new Vector2(2f, 3f);
            focus.m_maxOffset = new Vector2(4f, 0f);
            focus.m_cameraBorderUp = 2f;
            focus.m_cameraBorderDown = 2f;
            // The camera sits under CameraFocus, 10 units back from the z = 0 plane where the
            // stars and stray birds are placed, and carries the MainCamera tag.
            Camera camera = Host.Build.Add<Camera>("Main Camera", focus.transform);
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0f, 0f, -10f);
            gameplay.m_cameraFocus = focus;
            Host.Build.Add<AudioListener>("AudioListener");

            // The flock starts with one copy of the Bird prefab, renamed so it reads "Bird"
            // instead of Unity's clone name.
            gameplay.m_birds = new List<Bird> { Object.Instantiate(Resources.Load<Bird>("Bird")) };
            gameplay.m_birds[0].name = "Bird";

            GameObject level = Host.Build.Object("Level");
            gameplay.m_level = level.AddComponent<Animation>();
                        gameplay.m_patternGenerator = level.AddComponent<PatternGenerator>();
            // Twelve stars, 3 units apart along y = 0.5: x = 4 + 3i, running from 4 to 37.
            for (int i = 0; i < 12; i++)
            {
                Object.Instantiate(Resources.Load<GameObject>("Star"), new Vector3(4f + 3f * i, 0.5f, 0f), Quaternion.identity, level.transform).name = "Star";
            }
            // Three stray birds, 12 units apart, at x = 9, 21 and 33, each renamed from its clone
            // name.
            for (int i = 0; i < 3; i++)
            {
                Object.Instantiate(Resources.Load<GameObject>("StrayBird"), new Vector3(9f + 12f * i, 0.5f, 0f), Quaternion.identity, level.transform).name = "StrayBird";
            }
            ShareAndSystems.ThunderClouds(level.transform);

            gameplay.m_background = Host.Build.Object("Background").transform;
            // One BackgroundParallax fills both fields, so m_parallax and m_backgroundParallax
            // refer to the same component.
            gameplay.m_parallax = gameplay.m_backgroundParallax = Background(gameplay.m_background);
        }

        /// <summary>The sky: day cycle colours, clouds, sun and moon, rain and thunder.</summary>
        static BackgroundParallax Background(Transform p_background)
        {
            BackgroundParallax sky = p_background.gameObject.AddComponent<BackgroundParallax>();
            Gradient day = new Gradient();
            // The colour runs light blue at 0, dark blue at 0.5 and light blue again at 1. The
            // single alpha key keeps it fully opaque throughout.
            day.SetKeys(new[] { new GradientColorKey(new Color(0.5f, 0.8f, 1f), 0f), new GradientColorKey(new Color(0.1f, 0.1f, 0.3f), 0.5f), new GradientColorKey(new Color(0.5f, 0.8f, 1f), 1f) },
                new[] { new GradientAlphaKey(1f, 0f) });
            // All six gradient fields share this one Gradient object, so a change to it reaches
            // every one of them.
            sky.m_gradientTop = sky.m_gradientMid = sky.m_gradientBot = sky.m_gradientCloud = sky.m_gradientWater = sky.m_gradientObject = day;
            sky.m_backgroundTop = new Material { name = "BackgroundTop" };
            sky.m_backgroundBot = new Material { name = "BackgroundBot" };
            sky.m_water = new Material { name = "Water" };
            sky.m_cloud = new Material { name = "Cloud" };
            // "Object" is the same name the Star prefab loads for its sprite material.
            sky.m_object = Resources.Load<Material>("Object");
            sky.m_sunMoon = new Material { name = "SunMoon" };
            sky.m_stars = new Material { name = "Stars" };
            // m_coefs has one entry per material, in the same order: (0.01, 0) beside
            // BackgroundTop and (0.1, 0) beside Water.
            sky.m_materials = new List<Material> { sky.m_backgroundTop, sky.m_water };
            sky.m_coefs = new List<Vector2> { new Vector2(0.01f, 0f), new Vector2(0.1f, 0f) };
            sky.m_thunder = Host.Build.Object("Thunder", p_background).AddComponent<Animation>();
            sky.m_sun = Host.Build.Object("Sun", p_background).transform;
            sky.m_moon = Host.Build.Object("Moon", p_background).transform;
            // Over 0 to 0.5 the sun curve eases from 5 down to -5, and the moon curve eases the
            // other way, from -5 up to 5.
            sky.m_sunCurve = AnimationCurve.EaseInOut(0f, 5f, 0.5f, -5f);
            sky.m_moonCurve = AnimationCurve.EaseInOut(0f, -5f, 0.5f, 5f);
            sky.m_maxTime = 300f;
            sky.m_cloudObject = Resources.Load<GameObject>("Cloud");
            sky.m_cloudRoot = Host.Build.Object("Clouds", p_background).transform;
            sky.m_spawnCloud = 3f;
            sky.m_starParticles = Host.Build.Add<ParticleSystem>("StarParticles", p_background);
            // A flat curve that gives -1 across its whole range from 0 to 1.
            sky.m_starCurve = AnimationCurve.Linear(0f, -1f, 1f, -1f);
            sky.m_rainParticles = new List<ParticleSystem> { Host.Build.Add<ParticleSystem>("Rain", p_background) };
            // Built by Build.Audio, so the rain sound does not play on awake.
            sky.m_audioSource = Host.Build.Audio("RainSound", p_background);
            sky.m_waterRain = sky.m_cloudRain = Color.gray;
            sky.m_starsColor = Color.white;
            return sky;
        }

        /// <summary>The menu, the HUD and the blur layer, under one canvas.</summary>
        static Transform Ui(out GameObject p_blur)
        {
            Transform canvas = Host.Build.Canvas("UI").transform;
            // HUD and Blur are children of the one UI canvas; Blur starts inactive, so show skips
            // it and everything under it.
            Transform hud = Host.Build.UI("HUD", canvas).transform;
            p_blur = Host.Build.UI("Blur", canvas, false);

            MenuController menu = canvas.gameObject.AddComponent<MenuController>();
            // The menu's Animator lives on the canvas root and collects both the TitleHide clip on
            // Panel and the MissionHide clip on Mission.
            menu.m_animator = canvas.gameObject.AddComponent<Animator>();
            menu.m_menu = Host.Build.UI("Menu", canvas);
            Transform panel = Host.Build.UI("Panel", menu.m_menu.transform).transform;
            menu.m_animator.AddClip("TitleHide", panel.gameObject, false);
            Popups.Label("Title", panel, "menu.title");
            menu.m_hint = Popups.Label("Hint", panel, "menu.hint").gameObject;
            menu.m_missionReminder = Host.Build.UI("MissionReminder", panel);
            Popups.MissionCard(panel);
            // ShareAndSystems.BottomBar fills the bar before CollectionScreen.Buttons runs, so its
            // buttons come first among the bar's children and first in show's order.
            menu.m_bottomBar = Host.Build.UI("BottomBar", panel);
            ShareAndSystems.BottomBar(menu.m_bottomBar.transform);
            CollectionScreen.Buttons(menu.m_bottomBar.transform);
            SceneMinigame.MenuButton(panel); // issue 6 (minigame): the menu's minigame button, built in SceneMinigame.cs
            menu.m_mission = Host.Build.UI("Mission", canvas);
            menu.m_animator.AddClip("MissionHide", menu.m_mission, false);
            // This is the second mission card, built inside the Mission object that the
            // MissionHide clip targets.
            Popups.MissionCard(menu.m_mission.transform);
            menu.m_popupGift = Resources.Load<GameObject>("PopupGift");
            menu.m_prefabSkinSpecialUnlocked = Resources.Load<GameObject>("SkinUnlocked");

            BestScoreDisplay best = Host.Build.UI("BestScore", canvas).AddComponent<BestScoreDisplay>();
            best.m_text = Host.Build.Text("Text", best.transform);
            menu.m_bestScore = best.gameObject;

            CurrencyDisplay currency = Host.Build.UI("Currency", canvas).AddComponent<CurrencyDisplay>();
            currency.m_animator = currency.gameObject.AddComponent<Animator>();
            currency.m_text = Host.Build.Text("Text", currency.transform);
            menu.m_currency = currency.gameObject;

            ScoreDisplay score = Host.Build.UI("Score", hud).AddComponent<ScoreDisplay>();
            score.m_animator = score.gameObject.AddComponent<Animator>();
            score.m_text = Host.Build.Text("Text", score.transform);
            score.m_autoUpdate = true;
            // The new-record badge starts inactive and carries a fixed English text instead of a
            // localized Label.
            score.m_newRecord = Host.Build.UI("NewRecord", score.transform, false);
            Host.Build.Text("Text", score.m_newRecord.transform, "New record!");
            menu.m_score = score.gameObject;

            MissionProgressionDisplay progression = Host.Build.UI("MissionProgression", hud).AddComponent<MissionProgressionDisplay>();
            progression.m_root = Host.Build.UI("Root", progression.transform);
            progression.m_text = Host.Build.Text("Text", progression.m_root.transform);
            progression.m_icon = Host.Build.Image("Icon", progression.m_root.transform);

            InfoBar bar = Host.Build.UI("InfoBar", hud).AddComponent<InfoBar>();
            bar.m_canvasGroup = bar.gameObject.AddComponent<CanvasGroup>();
            // Alpha 0 is below the 1/255 at which show stops listing, so the info bar and its
            // mission display stay out of show until the bar's group is raised.
            bar.m_canvasGroup.alpha = 0f;
            bar.m_missionDisplay = Popups.MissionDisplay(bar.gameObject);

            // PauseMenu goes on the HUD object itself, so its pause button is reached as
            // PauseMenu.Pause.
            PauseMenu pause = hud.gameObject.AddComponent<PauseMenu>();
            pause.m_pauseButton = Host.Build.Button("PauseButton", hud, pause, "Pause").gameObject;
            pause.m_resume = Host.Build.Text("Resume", hud);
            pause.m_pauseMenu = Resources.Load<GameObject>("PauseMenu");
            return hud;
        }

        static GameObject PauseMenuPrefab()
        {
            GameObject menu = Host.Build.Canvas("PauseMenu");
            Popups.Label("Title", menu.transform, "pause.title");
            // The Resume button calls Trigger on the Resume script at the prefab's root.
            Resume resume = menu.AddComponent<Resume>();
            Host.Build.Button("ResumeButton", menu.transform, resume, "Trigger");
            return menu;
        }

        /// <summary>A flock bird: body, wings, flap particles, its sound and its join trigger.</summary>
        static GameObject Bird()
        {
            GameObject go = Host.Build.Object("Bird");
            Bird bird = go.AddComponent<Bird>();
            bird.m_rigidbody2D = go.AddComponent<Rigidbody2D>();
            // A gravity scale of 0 keeps 2D physics gravity from pulling on the body.
            bird.m_rigidbody2D.gravityScale = 0f;
            go.AddComponent<CircleCollider2D>().radius = 0.4f;
            // The idle curve rises from 0 at 0 to 1 at 0.5 and falls back to 0 at 1.
            bird.m_animationIdle = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
            bird.m_particle = Host.Build.Add<ParticleSystem>("Particle", go.transform);
            // SkinDisplay sits on the bird's root with its body and wing sprites as children,
            // while its particle renderer goes on the Particle child.
            SkinDisplay skin = go.AddComponent<SkinDisplay>();
            bird.m_skinDisplay = skin;
            skin.m_spriteBody = Host.Build.Add<SpriteRenderer>("Body", go.transform);
            skin.m_spriteWing1 = Host.Build.Add<SpriteRenderer>("Wing1", go.transform);
            skin.m_spriteWing2 = Host.Build.Add<SpriteRenderer>("Wing2", go.transform);
            skin.m_particles = bird.m_particle.gameObject.AddComponent<ParticleSystemRenderer>();
            skin.m_audio = go.AddComponent<AudioEmitter>();
            skin.m_audio.m_audioSource = go.AddComponent<AudioSource>();
            skin.m_audio.m_audioSource.playOnAwake = false;
            // The JoinGroup trigger lives on a child, with a radius of 0.8, twice the 0.4 of the
            // body collider.
            JoinGroup join = Host.Build.Add<JoinGroup>("JoinGroup", go.transform);
            CircleCollider2D trigger = join.gameObject.AddComponent<CircleCollider2D>();
            trigger.radius = 0.8f;
            trigger.isTrigger = true;
            return go;
        }

        /// <summary>A stray bird of the level, with its own skin until it joins.</summary>
        static GameObject StrayBird()
        {
            // Copies the whole Bird prefab, so a stray bird has every part a flock bird has and
            // differs only in its name.
            GameObject go = Object.Instantiate(Resources.Load<GameObject>("Bird"));
            go.name = "StrayBird";
            return go;
        }

        static GameObject Star()
        {
            GameObject go = Host.Build.Object("Star");
            go.AddComponent<SpriteRenderer>().sharedMaterial = Resources.Load<Material>("Object");
            CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
            collider.radius = 0.5f;
            collider.isTrigger = true;
            // Collectable holds the "Sparkle" prefab, which Register builds as an object carrying
            // only ReleaseAfterDelay.
            go.AddComponent<Collectable>().m_particle = Resources.Load<GameObject>("Sparkle");
            return go;
        }

        /// <summary>The "x2" over a bird that joins.</summary>
        static GameObject Capture()
        {
            GameObject go = Host.Build.Object("Capture");
            // Show prints every TextMesh under the roots, so this text appears there as a Capture
            // line.
            go.AddComponent<ScoreIncrementDisplay>().m_textMesh = go.AddComponent<TextMesh>();
            go.AddComponent<FollowTarget>();
            go.AddComponent<ReleaseAfterDelay>().m_delay = 1.5f;
            return go;
        }

        static GameObject Death()
        {
            GameObject go = Host.Build.Object("Death");
            go.AddComponent<ParticleSystem>();
            go.AddComponent<ParticleSystemRenderer>();
            // Unlike Capture's 1.5, this ReleaseAfterDelay keeps its default delay.
            go.AddComponent<ReleaseAfterDelay>();
            return go;
        }
    }
}
