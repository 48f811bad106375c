// A stand-in for the Unity engine: scene loading. The host's builder for a build index stands for the scene file.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Host.loadedScenes.Add(sceneBuildIndex);
			Host.pendingScene = sceneBuildIndex;
		}
	}
}
