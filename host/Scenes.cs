// The scenes and prefabs of the game, built as the engine's editor would have saved them.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            SceneGame.Register();
            SceneManager.RegisterScene("SceneGame", SceneGame.Build);
            SceneManager.RegisterScene("SceneMinigame", SceneMinigame.Create);
            MinigamePrefabs.Register();
            ShareAndSystems.Register();
        }
    }
}
