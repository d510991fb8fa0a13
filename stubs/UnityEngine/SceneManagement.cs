// Stand-in for Unity's SceneManager: a load takes effect at the end of the frame, in the stand-in
// player loop, which builds the scene from the builder registered under its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => PlayerLoop.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.activeScene };
    }
}
