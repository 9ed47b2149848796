// The example program: does Unity's part for the game and no more. It registers what each scene
// builds with the stand-in's SceneManager, starts the game through DefaultGameApp.Create() and runs
// the stand-in's frame loop for the number of frames given on the command line (default 600), or
// until the game quits. What the game logs is printed to the console by Debug.
using System;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static class Program
	{
		private const int DEFAULT_FRAME_COUNT = 600;

		public static int Main(string[] args)
		{
			int frameCount = DEFAULT_FRAME_COUNT;
			if (args.Length > 0 && (!int.TryParse(args[0], out frameCount) || frameCount < 0))
			{
				Console.Error.WriteLine("usage: ObmeRix.Example [frames] (default {0})", DEFAULT_FRAME_COUNT);
				return 2;
			}

			Console.WriteLine("Resources: {0}", Resources.RootPath);
			Console.WriteLine("Data folder: {0}", Application.persistentDataPath);

			// The scenes of the build, as the engine would load them from the scene files.
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, BuildSplashScene);
			SceneManager.RegisterScene(GameTitleScene.SCENE_NAME, Menus.BuildTitleScene);
			SceneManager.RegisterScene(GameMainScene.SCENE_NAME, Stages.BuildGameMainScene);

			// The prefabs the game loads by name and the stage prefabs, before the app's start loads them.
			Prefabs.Register();
			Stages.Register();

			DefaultGameApp.Create();

			int frame = 0;
			while (frame < frameCount && !EngineLoop.QuitRequested)
			{
				EngineLoop.Frame();
				frame++;
			}

			Console.WriteLine("Ran {0} frames ({1:0.00} s of game time). Scene: {2}. Quit: {3}",
				frame, Time.time, XGameApp.ActiveSceneName, EngineLoop.QuitRequested);
			if (GameApp.data != null)
			{
				Console.WriteLine("Game data version: {0}", GameApp.data.version);
			}

			return 0;
		}

		/// <summary>
		/// The splash scene: its controller and the HUD that fades the two logos in and out.
		/// </summary>
		private static void BuildSplashScene()
		{
			GameObject sceneObject = new GameObject("SplashScene");
			SplashScene scene = sceneObject.AddComponent<SplashScene>();

			UCBaseImage evsavo = CreateImage("Evsavo");
			UCBaseImage logo = CreateImage("ObmeRix");

			// Built inactive so its fields are set before it wakes, as a scene file would have them.
			GameObject hudObject = new GameObject("HUDSplashScene");
			hudObject.SetActive(false);
			HUDSplashScene hud = hudObject.AddComponent<HUDSplashScene>();
			hud.Scene = scene;
			hud.Evsavo = evsavo;
			hud.ObmeRix = logo;
			evsavo.transform.SetParent(hudObject.transform, false);
			logo.transform.SetParent(hudObject.transform, false);
			hudObject.SetActive(true);
		}

		private static UCBaseImage CreateImage(string name)
		{
			GameObject imageObject = new GameObject(name);
			imageObject.SetActive(false);
			Image image = imageObject.AddComponent<Image>();
			UCBaseImage baseImage = imageObject.AddComponent<UCBaseImage>();
			baseImage.Image = image;
			imageObject.SetActive(true);
			return baseImage;
		}
	}
}
