/*
 * Keeps an NPC dormant with its lights off until the core showcase event fires. At that point it
 * plays an appear cinematic that opens its talk box, calls Spawn and turns on its lights. The
 * stage advances only after two things have happened, in either order: the talk box has been
 * closed and the spawn animation state has exited.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	public class AircraftInStage : NPC
	{
		public UnityEngine.Experimental.Rendering.Universal.Light2D[] Lights;

		public override TutorialNames TutorialName => TutorialNames.BoardAircraft;

		/// <summary>
		/// Set when the spawn animation state exits; OnCloseTalkbox reads it to decide whether it
		/// should advance the stage.
		/// </summary>
		private bool IsCompleteAnimationSpawn;

		/// <summary>
		/// Set once the talk box closes; OnAnimatorSpawnStateExit reads it for the same decision.
		/// </summary>
		private bool IsCloseTalk;

		protected override void OnStart()
		{
			base.OnStart();

			DeactiveLights();
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();

			GlobalEvent.Register(GlobalEventType.CORE_SHOWCASE_OPERATED, OnCoreShowcaseOperated);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();

			GlobalEvent.Unregister(GlobalEventType.CORE_SHOWCASE_OPERATED, OnCoreShowcaseOperated);
		}

		private void OnCoreShowcaseOperated()
		{
			var cinematicInfo = ProCamera.CinematicInfo.AppearCinematic();
			// The talk box opens when the cinematic starts, not when it finishes.
			cinematicInfo.OnStartCallback += OpenTalkBox;
			ProCamera.XMainCamera.Instance.PlayCinematic(cinematicInfo);

			Spawn();
			ActiveLights();
		}

		protected override void OnCloseTalkbox()
		{
			base.OnCloseTalkbox();
			IsCloseTalk = true;

			if(IsCompleteAnimationSpawn)
			{
				GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
			}
		}

		public override void OnAnimatorSpawnStateExit()
		{
			base.OnAnimatorSpawnStateExit();

			// If the talk has already been closed, the stage advances here. Otherwise OnCloseTalkbox
			// does it, using the flag set below.
			if(IsCloseTalk)
			{
				GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
			}
			IsCompleteAnimationSpawn = true;
		}

		private void ActiveLights()
		{
			// An unassigned array is skipped, so a prefab without lights works.
			if(Lights != null)
			{
				for(int i = 0; i < Lights.Length; i++)
				{
					Lights[i].gameObject.SetActive(true);
				}
			}
		}

		private void DeactiveLights()
		{
			if(Lights != null)
			{
				for(int i = 0; i < Lights.Length; i++)
				{
					Lights[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
