// Stand-in for Unity's scene manager, over the engine stand-in.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex { get; internal set; }
}

public static class SceneManager
{
    /// <summary>
    /// The load happens at the end of the frame.
    /// </summary>
    public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;

    public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
}
