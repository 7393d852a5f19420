// The host's commands: it does the Unity player's part, running frames and feeding touches, keys and button presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class Player
    {
        public bool Quit { get; private set; }

        /// <summary>Starts the game: registers the scenes and prefabs and loads SceneGame.</summary>
        public Player(int? p_seed = null)
        {
            Engine.Reset();
            if (p_seed.HasValue)
            {
                UnityEngine.Random.InitState(p_seed.Value);
            }
            Scenes.Register();
            Engine.LoadScene("SceneGame");
            Engine.Step();
        }

        /// <summary>Runs one command line; blank lines and comments do nothing.</summary>
        public void Run(string p_line)
        {
            string line = p_line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            string[] words = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Command(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Engine.Out.WriteLine("cannot read: " + line);
            }
            // A loaded scene's objects start before the next command sees it.
            if (Engine.SceneLoaded && !Quit)
            {
                Engine.Step();
            }
            if (Engine.QuitRequested)
            {
                End();
            }
        }

        void Command(string[] p_words)
        {
            switch (p_words[0])
            {
                case "show":
                    Engine.Out.Write(Show());
                    break;
                case "tap":
                    Input.QueueTap();
                    Frames();
                    break;
                case "key":
                    Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), p_words[1], true));
                    Frames();
                    break;
                case "wait":
                    Wait(float.Parse(p_words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(p_words[1], p_words.Length > 2 ? p_words[2] : null);
                    break;
                case "swipe":
                    Swipe(int.Parse(p_words[1], CultureInfo.InvariantCulture));
                    break;
                case "background":
                    Engine.Broadcast("OnApplicationPause", true);
                    Engine.Step();
                    if (p_words.Length > 1)
                    {
                        // `background S`: the app stays away S seconds of the game's clock.
                        Bloop.Utils.ClockOffset += int.Parse(p_words[1], CultureInfo.InvariantCulture);
                    }
                    Engine.Broadcast("OnApplicationPause", false);
                    Engine.Step();
                    break;
                case "quit":
                    End();
                    break;
                default:
                    Engine.Out.WriteLine("unknown command: " + p_words[0]);
                    break;
            }
        }

        /// <summary>The app quits: the scripts hear OnApplicationQuit, once.</summary>
        public void End()
        {
            if (!Quit)
            {
                Quit = true;
                Engine.Broadcast("OnApplicationQuit", null);
            }
        }

        void Frames()
        {
            do
            {
                Engine.Step();
            }
            while (Input.Pending);
        }

        /// <summary>Runs frames until p_seconds of game time have passed; while time is stopped, real time counts.</summary>
        public void Wait(float p_seconds)
        {
            float waited = 0f;
            while (waited < p_seconds - 0.0001f && !Engine.QuitRequested)
            {
                Engine.Step();
                waited += Time.timeScale > 0f ? Time.deltaTime : Time.unscaledDeltaTime;
            }
        }

        /// <summary>
        /// Presses a shown, interactable button wired to TYPE.METHOD (of the component on the object NAME): the p_number-th
        /// in show's order, else the one on top; where there is none, says so and changes nothing.
        /// </summary>
        public void Click(string p_target, string p_number)
        {
            string objectName = null;
            int colon = p_target.IndexOf(':');
            if (colon >= 0)
            {
                objectName = p_target.Substring(0, colon);
                p_target = p_target.Substring(colon + 1);
            }
            int dot = p_target.LastIndexOf('.');
            string typeName = p_target.Substring(0, dot);
            string method = p_target.Substring(dot + 1);
            Button[] buttons = Shown().Select(s => s.transform.GetComponent<Button>())
                .Where(b => b != null && b.enabled && b.onClick.PersistentCalls.Any(c => c.method == method && c.target is Component component
                    && c.target != null && component.GetType().Name == typeName && (objectName == null || component.name == objectName)))
                .ToArray();
            Button button = p_number == null ? buttons.OrderBy(b => b.GetInstanceID()).LastOrDefault()
                : buttons.ElementAtOrDefault(int.Parse(p_number, CultureInfo.InvariantCulture) - 1);
            if (button == null || !button.interactable)
            {
                string wired = p_target + (objectName == null ? string.Empty : " on " + objectName);
                Engine.Out.WriteLine(button == null ? "no shown button of " + wired : "the button of " + wired + " is off");
                return;
            }
            // The press reaches the button's pointer-down handlers (its click sound) before its click.
            Engine.Guard(() => ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler));
            Engine.Guard(() => button.onClick.Invoke());
            Engine.Step();
        }

        /// <summary>The player drags the shown carousel by whole pages and lets go on page p_page.</summary>
        void Swipe(int p_page)
        {
            HorizontalScrollSnap snap = Shown().Select(s => s.transform.GetComponent<HorizontalScrollSnap>()).LastOrDefault(c => c != null);
            if (snap == null)
            {
                Engine.Out.WriteLine("no carousel shown");
                return;
            }
            PointerEventData drag = new PointerEventData(EventSystem.current);
            Engine.Guard(() => ExecuteEvents.Execute(snap.gameObject, drag, ExecuteEvents.beginDragHandler));
            snap.GetComponent<ScrollRect>().content.localPosition -= new Vector3((p_page - snap.CurrentPage) * snap.PageStep, 0f, 0f);
            Engine.Guard(() => ExecuteEvents.Execute(snap.gameObject, drag, ExecuteEvents.dragHandler));
            Engine.Guard(() => ExecuteEvents.Execute(snap.gameObject, drag, ExecuteEvents.endDragHandler));
            Engine.Step();
        }

        /// <summary>The screen: every shown object with its text, the TextMesh texts, the flock's skins, the playing sounds and the one-shots since the last show.</summary>
        public static string Show()
        {
            StringBuilder screen = new StringBuilder();
            screen.AppendLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach ((Transform transform, int depth) in Shown())
            {
                Text text = transform.GetComponent<Text>();
                screen.Append(new string(' ', depth * 2)).Append(transform.name);
                if (text != null && text.enabled)
                {
                    screen.Append(": ").Append(text.text);
                }
                screen.AppendLine();
            }
            foreach (TextMesh mesh in Engine.Roots.SelectMany(r => r.GetComponentsInChildren<TextMesh>()))
            {
                screen.AppendLine(mesh.name + ": " + mesh.text);
            }
            foreach (Bird bird in GameplayController.Birds ?? new List<Bird>())
            {
                screen.AppendLine("bird " + (bird.m_skinDisplay.Skin == null ? "-" : bird.m_skinDisplay.Skin.m_name));
            }
            foreach (AudioSource source in Engine.Roots.SelectMany(r => r.GetComponentsInChildren<AudioSource>()).Where(s => s.isPlaying))
            {
                screen.AppendLine("sound " + (source.clip == null ? "-" : source.clip.name) + (source.mute ? " (muted)" : string.Empty));
            }
            foreach (string oneShot in AudioSource.OneShots)
            {
                screen.AppendLine("one-shot " + oneShot);
            }
            AudioSource.OneShots.Clear();
            return screen.ToString();
        }

        static IEnumerable<(Transform transform, int depth)> Shown()
        {
            return Engine.Roots.Where(r => r.activeInHierarchy).SelectMany(r => Shown(r.transform, 0, false));
        }

        /// <summary>What show lists, in its order: every active object under a Canvas, but in fully transparent groups, with its depth.</summary>
        static IEnumerable<(Transform transform, int depth)> Shown(Transform p_transform, int p_depth, bool p_underCanvas)
        {
            CanvasGroup group = p_transform.GetComponent<CanvasGroup>();
            // A group fainter than one step of 8-bit colour draws nothing (a fade that eases out never reaches 0).
            if (!p_transform.gameObject.activeSelf || (group != null && group.alpha < 1f / 255f))
            {
                yield break;
            }
            p_underCanvas |= p_transform.GetComponent<Canvas>() != null;
            if (p_underCanvas)
            {
                yield return (p_transform, p_depth);
            }
            for (int i = 0; i < p_transform.childCount; i++)
            {
                foreach ((Transform transform, int depth) shown in Shown(p_transform.GetChild(i), p_underCanvas ? p_depth + 1 : p_depth, p_underCanvas))
                {
                    yield return shown;
                }
            }
        }
    }
}
