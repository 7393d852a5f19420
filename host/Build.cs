// Helpers that the scene and prefab builders share: objects, texts, buttons and sounds, named after the fields that hold them.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        /// <summary>A plain object under p_parent, with the components asked for.</summary>
        public static GameObject Object(string p_name, Transform p_parent = null)
        {
            GameObject go = new GameObject(p_name);
            if (p_parent != null)
            {
                go.transform.SetParent(p_parent, false);
            }
            return go;
        }

        public static T Add<T>(string p_name, Transform p_parent = null) where T : Component
        {
            return Object(p_name, p_parent).AddComponent<T>();
        }

        /// <summary>A UI object (with a RectTransform) under p_parent.</summary>
        public static GameObject UI(string p_name, Transform p_parent, bool p_active = true)
        {
            GameObject go = Object(p_name, p_parent);
            go.AddComponent<RectTransform>();
            go.SetActive(p_active);
            return go;
        }

        /// <summary>A root canvas.</summary>
        public static GameObject Canvas(string p_name)
        {
            GameObject go = UI(p_name, null);
            go.AddComponent<Canvas>();
            return go;
        }

        public static Text Text(string p_name, Transform p_parent, string p_text = "")
        {
            Text text = UI(p_name, p_parent).AddComponent<Text>();
            text.text = p_text;
            return text;
        }

        public static Image Image(string p_name, Transform p_parent)
        {
            return UI(p_name, p_parent).AddComponent<Image>();
        }

        /// <summary>A button wired to a public method of p_target, as the Inspector wires it.</summary>
        public static Button Button(string p_name, Transform p_parent, Object p_target, string p_method, object p_argument = null)
        {
            return Wire(UI(p_name, p_parent), p_target, p_method, p_argument);
        }

        /// <summary>A button on its own object, wired to a script of that object.</summary>
        public static T Button<T>(string p_name, Transform p_parent, string p_method) where T : MonoBehaviour
        {
            GameObject go = UI(p_name, p_parent);
            T target = go.AddComponent<T>();
            Wire(go, target, p_method, null);
            return target;
        }

        static Button Wire(GameObject p_go, Object p_target, string p_method, object p_argument)
        {
            p_go.AddComponent<Image>();
            Button button = p_go.AddComponent<Button>();
            button.onClick.AddPersistentListener(p_target, p_method, p_argument);
            p_go.AddComponent<AudioClick>().m_negative = p_method.StartsWith("Close");
            return button;
        }

        public static AudioSource Audio(string p_name, Transform p_parent)
        {
            AudioSource source = Add<AudioSource>(p_name, p_parent);
            source.playOnAwake = false;
            return source;
        }
    }
}
