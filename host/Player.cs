// The host's commands: it does the Unity player's part, running frames and feeding touches, keys and button presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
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
            switch (words[0])
            {
                case "show":
                    Engine.Out.Write(Show());
                    break;
                case "tap":
                    Input.QueueTap();
                    Frames();
                    break;
                case "key":
                    Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    Frames();
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "background":
                    Engine.Broadcast("OnApplicationPause", true);
                    Engine.Step();
                    if (words.Length > 1)
                    {
                        // `background S`: the app stays away S seconds of the game's clock.
                        Bloop.Utils.ClockOffset += int.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    Engine.Broadcast("OnApplicationPause", false);
                    Engine.Step();
                    break;
                case "quit":
                    End();
                    break;
                default:
                    Engine.Out.WriteLine("unknown command: " + words[0]);
                    break;
            }
            if (Engine.QuitRequested)
            {
                End();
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

        /// <summary>Presses the button wired to TYPE.METHOD of the active TYPE component on top (or on the object NAME).</summary>
        public void Click(string p_target, string p_argument)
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
            MonoBehaviour target = Engine.Roots
                .SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>())
                .Where(c => c.GetType().Name == typeName && c.isActiveAndEnabled && (objectName == null || c.name == objectName))
                .OrderBy(c => c.GetInstanceID())
                .LastOrDefault();
            if (target == null)
            {
                Engine.Out.WriteLine("no active " + typeName + (objectName == null ? string.Empty : " on " + objectName));
                return;
            }
            Button[] buttons = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Button>(true))
                .Where(b => b.onClick.PersistentCalls.Any(c => c.target == target && c.method == method)).ToArray();
            Button button = buttons.FirstOrDefault(b => b.isActiveAndEnabled);
            if (buttons.Length > 0 && (button == null || !button.interactable))
            {
                Engine.Out.WriteLine("the button of " + typeName + "." + method + " is " + (button == null ? "hidden" : "off"));
                return;
            }
            if (button != null)
            {
                // The press reaches the button's pointer-down handlers (its click sound) before its click.
                Engine.Guard(() => ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler));
                Engine.Guard(() => button.onClick.Invoke());
            }
            else
            {
                MethodInfo info = target.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == (p_argument == null ? 0 : 1));
                object[] arguments = p_argument == null ? null : new[] { Argument(p_argument, info.GetParameters()[0].ParameterType) };
                Engine.Guard(() => info.Invoke(target, arguments));
            }
            Engine.Step();
        }

        static object Argument(string p_value, Type p_type)
        {
            if (p_type.IsEnum)
            {
                return Enum.Parse(p_type, p_value);
            }
            return Convert.ChangeType(p_value, p_type, CultureInfo.InvariantCulture);
        }

        /// <summary>The screen: every active object under a Canvas (but fully transparent groups) with its text, the TextMesh texts, and the playing sounds.</summary>
        public static string Show()
        {
            StringBuilder screen = new StringBuilder();
            screen.AppendLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (GameObject root in Engine.Roots.Where(r => r.activeInHierarchy))
            {
                ShowUI(root.transform, 0, false, screen);
            }
            foreach (TextMesh mesh in Engine.Roots.SelectMany(r => r.GetComponentsInChildren<TextMesh>()))
            {
                screen.AppendLine(mesh.name + ": " + mesh.text);
            }
            foreach (AudioSource source in Engine.Roots.SelectMany(r => r.GetComponentsInChildren<AudioSource>()).Where(s => s.isPlaying))
            {
                screen.AppendLine("sound " + (source.clip == null ? "-" : source.clip.name) + (source.mute ? " (muted)" : string.Empty));
            }
            return screen.ToString();
        }

        static void ShowUI(Transform p_transform, int p_depth, bool p_underCanvas, StringBuilder p_screen)
        {
            CanvasGroup group = p_transform.GetComponent<CanvasGroup>();
            // A group fainter than one step of 8-bit colour draws nothing (a fade that eases out never reaches 0).
            if (!p_transform.gameObject.activeSelf || (group != null && group.alpha < 1f / 255f))
            {
                return;
            }
            p_underCanvas |= p_transform.GetComponent<Canvas>() != null;
            if (p_underCanvas)
            {
                Text text = p_transform.GetComponent<Text>();
                p_screen.Append(new string(' ', p_depth * 2)).Append(p_transform.name);
                if (text != null && text.enabled)
                {
                    p_screen.Append(": ").Append(text.text);
                }
                p_screen.AppendLine();
            }
            for (int i = 0; i < p_transform.childCount; i++)
            {
                ShowUI(p_transform.GetChild(i), p_underCanvas ? p_depth + 1 : p_depth, p_underCanvas, p_screen);
            }
        }
    }
}
