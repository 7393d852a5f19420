// The scenes and prefabs of the game, built as the engine's editor would have saved them.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            SceneManager.RegisterScene("SceneGame", () => { });
            SceneManager.RegisterScene("SceneMinigame", () => { });
        }
    }
}
