// Stand-in for the engine (UnityEngine.SceneManagement): scene loading by name or build index,
// switching at the end of the frame like Application.LoadLevel, through the host's scene registry.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string sceneName;
		readonly int index;

		internal Scene(string name, int buildIndex) { sceneName = name; index = buildIndex; }

		public string name { get { return sceneName; } }
		public int buildIndex { get { return index; } }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName, false); }
		public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestLoad(sceneBuildIndex, false); }
		public static Scene GetActiveScene() { return new Scene(EngineHost.LoadedLevelName, EngineHost.LoadedLevel); }
	}
}
