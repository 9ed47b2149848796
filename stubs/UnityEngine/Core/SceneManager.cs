// Stand-in for Unity's SceneManagement (UnityEngine.SceneManagement): SceneManager and Scene. A scene is
// code the host registers with SceneManager.RegisterScene(name, build) (build index = registration order). LoadScene
// takes effect at the end of the frame (or at the start of the next one, when called between frames): the root objects
// not kept by DontDestroyOnLoad are destroyed, the scene becomes active and its build code runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		int m_BuildIndex;

		internal Scene(int buildIndex)
		{
			m_BuildIndex = buildIndex + 1;
		}

		public int buildIndex
		{
			get { return m_BuildIndex - 1; }
		}

		public string name
		{
			get { return IsValid() ? SceneManager.s_Names[buildIndex] : ""; }
		}

		public bool IsValid()
		{
			return m_BuildIndex > 0;
		}
	}

	public static class SceneManager
	{
		internal static readonly List<string> s_Names = new List<string>();
		static readonly List<Action> s_Builds = new List<Action>();
		static Scene s_Active;
		static int s_Pending = -1;

		// Host: the code that builds the scene of that name (registering a name again replaces its code).
		public static void RegisterScene(string name, Action build)
		{
			int index = s_Names.IndexOf(name);
			if (index >= 0)
			{
				s_Builds[index] = build;
				return;
			}
			s_Names.Add(name);
			s_Builds.Add(build);
		}

		public static Scene GetActiveScene()
		{
			return s_Active;
		}

		public static void LoadScene(string sceneName)
		{
			Request(s_Names.IndexOf(sceneName), sceneName);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Request(sceneBuildIndex >= 0 && sceneBuildIndex < s_Names.Count ? sceneBuildIndex : -1, sceneBuildIndex.ToString());
		}

		static void Request(int index, string label)
		{
			if (index < 0)
			{
				Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			s_Pending = index;
		}

		internal static void ProcessPendingLoad()
		{
			while (s_Pending >= 0)
			{
				int index = s_Pending;
				s_Pending = -1;
				EngineLoop.DestroySceneObjects();
				s_Active = new Scene(index);
				s_Builds[index]();
			}
		}

		internal static void Reset()
		{
			s_Active = new Scene();
			s_Pending = -1;
		}
	}
}
