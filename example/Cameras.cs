// The host's part for the GameMain scene's camera rig, which in Unity is part of the scene file. Stages.BuildGameMainScene
// builds the camera manager with the main camera (Camera, ProCamera2D, CameraFollowPro) and, before the manager wakes,
// calls Complete(), which adds what else the rig holds, from the game's own components and ProCamera2D's:
// - on each camera (main and black-and-white): the shake (CameraShakePro and a ProCamera2DShake with one preset, an
//   editor asset, named after each CameraShakePro.ShakeNames), the numeric boundaries and a zoom trigger;
// - on the main camera: the parallax, the cinematics (Camera2DCinematicsPro) and the default boundaries trigger;
// - the black-and-white camera beside the main one, drawn under it until the manager switches them;
// - the cinematic canvas: UICinematicManager with the curtain (UICinematicFade) and the two letterbox bars.
using System;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using ObmeRix.ProCamera;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static class Cameras
	{
		// Covers any stage: the default boundaries apply wherever the player is when it is turned on.
		private static readonly Vector3 BackgroundSize = new Vector3(1000f, 1000f, 1f);

		/// <summary>
		/// Adds the rest of the rig to the inactive camera manager whose MainCamera is set.
		/// </summary>
		public static void Complete(XCameraManager cameraManager)
		{
			XMainCamera mainCamera = cameraManager.MainCamera;
			mainCamera.MyCamera.depth = 1f;
			AddCameraParts(mainCamera);
			mainCamera.cameraParallaxPro = mainCamera.gameObject.AddComponent<ProCamera2DParallax>();

			GameObject boundariesObject = new GameObject("DefaultCameraTriggerBoundaries");
			boundariesObject.transform.SetParent(cameraManager.transform, false);
			boundariesObject.transform.localScale = BackgroundSize;
			XProCamera2DTriggerBoundaries boundaries = boundariesObject.AddComponent<XProCamera2DTriggerBoundaries>();
			boundaries.ProCamera2D = mainCamera.MyProCamera;
			boundaries.NumericBoundaries = mainCamera.CameraNumericBoundaries;
			SetSerializedField(mainCamera, "defaultCameraTriggerBoundaries", boundaries);

			GameObject blackNWhiteObject = new GameObject("BlackNWhiteCamera");
			blackNWhiteObject.transform.SetParent(cameraManager.transform, false);
			blackNWhiteObject.transform.position = mainCamera.transform.position;
			Camera camera = blackNWhiteObject.AddComponent<Camera>();
			camera.orthographicSize = mainCamera.MyCamera.orthographicSize;
			XBlackNWhiteCamera blackNWhiteCamera = blackNWhiteObject.AddComponent<XBlackNWhiteCamera>();
			blackNWhiteCamera.MyCamera = camera;
			blackNWhiteCamera.MyProCamera = blackNWhiteObject.AddComponent<ProCamera2D>();
			blackNWhiteCamera.CameraFollow = blackNWhiteObject.AddComponent<CameraFollowPro>();
			AddCameraParts(blackNWhiteCamera);
			cameraManager.BlackNWhiteCamera = blackNWhiteCamera;

			UICinematicManager cinematicManager = BuildCinematicCanvas();
			Camera2DCinematicsPro cinematics = mainCamera.gameObject.AddComponent<Camera2DCinematicsPro>();
			cinematics.CinematicsLetterBox = cinematicManager.LetterBox;
			mainCamera.cameraCinematicsPro = cinematics;
			mainCamera.uiCinematicsLetterBox = cinematicManager.LetterBox;
		}

		private static void AddCameraParts(XCamera camera)
		{
			GameObject cameraObject = camera.gameObject;
			ProCamera2DShake shake = cameraObject.AddComponent<ProCamera2DShake>();
			foreach (string shakeName in Enum.GetNames(typeof(CameraShakePro.ShakeNames)))
			{
				ShakePreset preset = ScriptableObject.CreateInstance<ShakePreset>();
				preset.name = shakeName;
				shake.ShakePresets.Add(preset);
			}
			camera.CameraShakePro = cameraObject.AddComponent<CameraShakePro>();
			camera.CameraNumericBoundaries = cameraObject.AddComponent<ProCamera2DNumericBoundaries>();
			camera.CameraNumericBoundaries.enabled = false;

			// An area of no size beside the camera: only the game's code enters it (ExternEnteredTrigger).
			GameObject zoomObject = new GameObject(cameraObject.name + "TriggerZoom");
			zoomObject.transform.SetParent(camera.transform.parent, false);
			zoomObject.transform.localScale = Vector3.zero;
			XProCamera2DTriggerZoom zoom = zoomObject.AddComponent<XProCamera2DTriggerZoom>();
			zoom.ProCamera2D = camera.MyProCamera;
			zoom.TargetZoom = 1f;
			SetSerializedField(camera, "CameraTriggerZoom", zoom);
		}

		private static UICinematicManager BuildCinematicCanvas()
		{
			GameObject canvas = new GameObject("UICinematicCanvas");
			canvas.SetActive(false);
			UICinematicManager manager = canvas.AddComponent<UICinematicManager>();

			GameObject fadeObject = new GameObject("Fade");
			fadeObject.transform.SetParent(canvas.transform, false);
			manager.Fade = fadeObject.AddComponent<UICinematicFade>();
			manager.Fade.CurtainImage = CreateImage("Curtain", fadeObject.transform);
			manager.Fade.CurtainImage.SetAlpha(0f);

			GameObject letterBoxObject = new GameObject("LetterBox");
			letterBoxObject.transform.SetParent(canvas.transform, false);
			manager.LetterBox = letterBoxObject.AddComponent<UICinematicsLetterBox>();
			CreateImage("Top", letterBoxObject.transform);
			CreateImage("Bottom", letterBoxObject.transform);

			canvas.SetActive(true);
			return manager;
		}

		private static UCBaseImage CreateImage(string name, Transform parent)
		{
			GameObject imageObject = new GameObject(name);
			imageObject.transform.SetParent(parent, false);
			Image image = imageObject.AddComponent<Image>();
			image.color = Color.black;
			UCBaseImage baseImage = imageObject.AddComponent<UCBaseImage>();
			baseImage.Image = image;
			return baseImage;
		}

		/// <summary>
		/// Sets a serialized field that is not public, as the scene file does.
		/// </summary>
		private static void SetSerializedField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.SetValue(target, value);
		}
	}
}
