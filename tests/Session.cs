using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
            SaveFolder = p_saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
            ResetStatics();
            Engine.Out = _output;
            p_beforeStart?.Invoke();
            Player = new Player(1);
            Check();
        }

        /// <summary>The game's static state back to how a new process has it.</summary>
        static void ResetStatics()
        {
            foreach (Type type in typeof(GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
                type.TypeInitializer?.Invoke(null, null);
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
