// Stand-in for Unity's UnityEngine.SceneManagement (Unity can't run here): the host builds the named scene (UnityHost.SceneBuilder).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// Destroys the scene objects (not DontDestroyOnLoad ones) and builds the named one; during a frame, at its end.
		public static void LoadScene(string sceneName) => UnityHost.LoadScene(sceneName);
		public static Scene GetActiveScene() => new Scene { name = UnityHost.activeScene };
	}
}
