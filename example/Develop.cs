// The host's part for the development GUI of a development build's GameMain scene: the development canvas, whose panel
// hides 200 units up, holds a button per development window (src/Develop: Player, Stage, Stat, Character, Core, Gear
// and Drone) that switches the window, as the inspector would wire it; the windows themselves; and the InputDeveloper,
// whose keys show the canvas, heal and move the stage. Build() is called from Stages.BuildGameMainScene.
using ObmeRix.Develop;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static class DevelopGUI
	{
		public static void Build()
		{
			GameObject root = new GameObject("DevelopmentCanvas");
			root.SetActive(false);
			root.AddComponent<RectTransform>();
			root.AddComponent<CanvasOrder>().OrderName = CanvasOrderNames.Develop;
			DevelopmentCanvas canvas = root.AddComponent<DevelopmentCanvas>();
			GameObject panel = new GameObject("Panel");
			panel.transform.SetParent(root.transform, false);
			canvas.Rect = panel.AddComponent<RectTransform>();
			canvas.Hide();
			root.AddComponent<InputDeveloper>();

			AddWindow<DevelopPlayerGUI>(root, panel.transform);
			AddWindow<DevelopStageGUI>(root, panel.transform);
			AddWindow<DevelopStatGUI>(root, panel.transform);
			AddWindow<DevelopCharacterGUI>(root, panel.transform);
			AddWindow<DevelopCoreGUI>(root, panel.transform);
			AddWindow<DevelopGearGUI>(root, panel.transform);
			AddWindow<DevelopDroneGUI>(root, panel.transform);
			root.SetActive(true);
		}

		private static void AddWindow<T>(GameObject root, Transform panel) where T : XDevelopGUI
		{
			T window = root.AddComponent<T>();
			GameObject buttonObject = new GameObject(typeof(T).Name);
			buttonObject.transform.SetParent(panel, false);
			buttonObject.AddComponent<RectTransform>();
			buttonObject.AddComponent<Button>().onClick.AddListener(window.Switch);
		}
	}
}
