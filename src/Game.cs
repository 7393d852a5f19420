using System.IO;
using UnityEngine;

namespace Bloop
{
    /// <summary>
    /// The game's data asset and the user's saved progress.
    /// </summary>
    public static class Game
    {
        private const string SaveFile = "user.json";

        private static UserData _user;
        private static GameData _data;

        /// <summary>
        /// Loaded from the save on first use; a new user when there is no save.
        /// </summary>
        public static UserData User
        {
            get
            {
                if (_user == null)
                {
                    _user = LoadUser();
                }
                return _user;
            }
        }

        public static GameData Data
        {
            get
            {
                if (_data == null)
                {
                    _data = Resources.Load<GameData>("Game");
                }
                return _data;
            }
        }

        private static string SavePath
        {
            get { return Path.Combine(Application.persistentDataPath, SaveFile); }
        }

        public static void SaveUser()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SavePath, JsonUtility.ToJson(User));
        }

        private static UserData LoadUser()
        {
            if (File.Exists(SavePath))
            {
                UserData user = JsonUtility.FromJson<UserData>(File.ReadAllText(SavePath));
                if (user != null)
                {
                    return user;
                }
            }
            return NewUser();
        }

        /// <summary>
        /// A new user owns the first skin and has it selected.
        /// </summary>
        private static UserData NewUser()
        {
            UserData user = new UserData();
            SkinSetting first = Data.m_skins[0];
            user.m_skins.Add(first.m_id);
            user.m_skinSelected = first.m_id;
            user.m_randomSelection = false;
            user.m_newSkin = -1;
            return user;
        }
    }
}
