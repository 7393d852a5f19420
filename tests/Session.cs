using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One start of the game as the host runs it, with its own save folder and fresh static state;
    /// a callback exception fails the test.
    /// </summary>
    public sealed class Session
    {
        public readonly string SaveFolder;
        public readonly Player Player;
        readonly StringWriter _output = new StringWriter();

        public Session(string p_saveFolder = null, Action p_beforeStart = null)
        {
            SaveFolder = Fresh(p_saveFolder);
            Engine.Out = _output;
            p_beforeStart?.Invoke();
            Player = new Player(1);
            Check();
        }

        /// <summary>A new process's state, no scene loaded: the save folder (a new one unless given) and the game's statics.</summary>
        public static string Fresh(string p_saveFolder = null)
        {
            string folder = p_saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            Engine.Reset();
            ResetStatics();
            return folder;
        }

        static Dictionary<FieldInfo, object> s_pristine;

        /// <summary>The game's statics as a new process has them: first read before any game code runs, then restored.</summary>
        static void ResetStatics()
        {
            if (s_pristine == null)
            {
                s_pristine = new Dictionary<FieldInfo, object>();
                foreach (Type type in typeof(GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!field.IsLiteral && !field.IsInitOnly)
                        {
                            s_pristine[field] = field.GetValue(null);
                        }
                    }
                }
            }
            foreach (KeyValuePair<FieldInfo, object> pristine in s_pristine)
            {
                object value = pristine.Value;
                if (value is IList list && !(value is Array))
                {
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(item);
                    }
                    value = copy;
                }
                else if (value is IDictionary dictionary)
                {
                    IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        copy.Add(entry.Key, entry.Value);
                    }
                    value = copy;
                }
                pristine.Key.SetValue(null, value);
            }
        }

        /// <summary>Runs host commands and returns what they printed.</summary>
        public string Run(params string[] p_lines)
        {
            int start = _output.GetStringBuilder().Length;
            foreach (string line in p_lines)
            {
                Player.Run(line);
                Check();
            }
            return _output.ToString().Substring(start);
        }

        /// <summary>As a player keeping the flock on the stars' line; returns the screens seen every quarter second.</summary>
        public string Fly(float p_seconds, Func<bool> p_until = null)
        {
            StringBuilder screens = new StringBuilder();
            for (float t = 0f; t < p_seconds; t += 0.25f)
            {
                Run("wait 0.25");
                if (p_until != null && p_until())
                {
                    break;
                }
                if (GameplayController.PlayerPosition.y < 0.5f)
                {
                    Run("tap");
                }
                screens.Append(Show());
            }
            return screens.ToString();
        }

        public string Show()
        {
            return Run("show");
        }

        /// <summary>Everything printed since the start.</summary>
        public string Output
        {
            get { return _output.ToString(); }
        }

        void Check()
        {
            if (Engine.Errors.Count > 0)
            {
                Exception first = Engine.Errors[0];
                Engine.Errors.Clear();
                throw new Exception("A script threw:\n" + _output, first);
            }
        }
    }
}
