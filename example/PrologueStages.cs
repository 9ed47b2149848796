// The host's part for the rest of the prologue, from the first stage to HankRoom and on to JazzBar: in Unity editor
// prefabs named by the stage assets under src/Resources/Assets/Stage/. Here they are put together in code, as
// MapObjects builds the other stages, from the game's own components set up as their inspector fields would be.
//
// - Tutorial_Prison: a teleporter on the right, locked until the doctor is met (the end of MeetDoctorInPrison, or its
//   completion when the stage is entered again).
// - Tutorial_PrisonWeapon: a teleporter, locked until EquipEsperanzaMainWeapon is done; the step's end also shows the
//   HUD again (a GlobalEventSender of UI_SHOW_HUD), whose bottom HUDCanvasController hid while the step was not done,
//   and has the stage's spawner swap the player for one holding the weapon the step equipped
//   (ChangePlayerCharacterWithWeapon, as the armory lockers do).
// - Tutorial_PrisonHallWay: a teleporter. Tutorial_ElectraOffice: the step ElectraOffice, done on start, and a
//   teleporter. Tutorial_Esperanza: the step ReportEscape, done on start, and Electra's trigger on the right, which
//   completes MeetElectra, whose end has the TutorialEsperanzaCinematic go on to the next scene.
//   Tutorial_Esperanza_Cinematic: the floor and the spawner; its asset's timer goes on. Tutorial_FallToGround: the
//   step FallToGround, done on start, and a teleporter to HankRoom. HankRoom: a teleporter to JazzBar.
// SetupPlayerSpawner() (from the stages' CreateStage): the player's death with no revive left (the spawner hears its
// despawn; a revive respawns the player instead) restarts the scene three seconds later (a GlobalEventSender of
// COMMAND_RESTART_SCENE), so the stage the game went back to starts.
// SetupPortAnimator() (from MapObjects.CreateBattleStage): the stage port's Operate trigger plays its running state,
// which loops while the room's battle runs until IsOperated; the port's "Operate" state, whose exit the port hands on
// to its teleporter, is the teleporter's.
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		private const float TELEPORT_X = 8f;

		/// <summary>
		/// Registers the prologue's stages after Tutorial_PrisonWeapon.
		/// </summary>
		public static void RegisterTutorialChain()
		{
			GameObject hallWay = CreateStage(StageNames.Tutorial_PrisonHallWay, -8f);
			CreateTeleport(hallWay, TELEPORT_X);
			Register(STAGE_FOLDER, hallWay);

			GameObject office = CreateStage(StageNames.Tutorial_ElectraOffice, -8f);
			AddTutorialController(office, TutorialNames.ElectraOffice);
			CreateTeleport(office, TELEPORT_X);
			Register(STAGE_FOLDER, office);

			Register(STAGE_FOLDER, CreateEsperanza());
			Register(STAGE_FOLDER, CreateStage(StageNames.Tutorial_Esperanza_Cinematic, -8f));

			GameObject fall = CreateStage(StageNames.Tutorial_FallToGround, -8f);
			AddTutorialController(fall, TutorialNames.FallToGround);
			CreateTeleport(fall, TELEPORT_X);
			Register(STAGE_FOLDER, fall);
		}

		/// <summary>
		/// Tutorial_Prison's way out, opened by the doctor's step (built by Tutorial.BuildPrison).
		/// </summary>
		public static GameObject AddPrisonExit(GameObject root)
		{
			StageTeleport teleport = CreateLockedTeleport(root, TELEPORT_X);
			TutorialSequence sequence = root.transform.Find(TutorialNames.MeetDoctorInPrison.ToString())
				.GetComponent<TutorialSequence>();
			PersistentCalls calls = root.GetComponent<PersistentCalls>();
			calls.Add(sequence, "OnEndTutorialCallback", teleport, "Unlock");
			calls.Add(sequence, "OnCompletedTutorialCallback", teleport, "Unlock");
			return root;
		}

		/// <summary>
		/// Tutorial_PrisonWeapon's way out, the HUD shown again and the player given the Gun, on the main weapon's step
		/// (built by MainWeaponTutorial).
		/// </summary>
		public static GameObject AddPrisonWeaponExit(GameObject root)
		{
			PersistentCalls calls = root.AddComponent<PersistentCalls>();
			StageTeleport teleport = CreateLockedTeleport(root, TELEPORT_X);
			GameObject step = root.transform.Find(TutorialNames.EquipEsperanzaMainWeapon.ToString()).gameObject;
			TutorialSequence sequence = Tutorial.AddSequence(step, TutorialNames.EquipEsperanzaMainWeapon);
			calls.Add(sequence, "OnEndTutorialCallback", teleport, "Unlock");
			calls.Add(sequence, "OnCompletedTutorialCallback", teleport, "Unlock");
			calls.Add(sequence, "OnEndTutorialCallback", AddEventSender(step, GlobalEventType.UI_SHOW_HUD, 0f), "Send");
			calls.Add(sequence, "OnEndTutorialCallback", root.GetComponent<StageSystem>().PlayerCharacterSpawner,
				"ChangePlayerCharacterWithWeapon");
			return root;
		}

		/// <summary>
		/// The stage's player spawner: its died callback restarts the scene after a delay.
		/// </summary>
		internal static void SetupPlayerSpawner(PlayerCharacterSpawner spawner)
		{
			spawner.OnDiedCallback = new XEvent();
			GlobalEventSender sender = AddEventSender(spawner.gameObject, GlobalEventType.COMMAND_RESTART_SCENE, 3f);
			spawner.gameObject.AddComponent<PersistentCalls>().Add(spawner, "OnDiedCallback", sender, "Send");
		}

		/// <summary>
		/// The stage port's controller: the Operate trigger to the looping "Operating", IsOperated back to Idle.
		/// </summary>
		private static void SetupPortAnimator(StagePort port)
		{
			port.GetComponentInChildren<Animator>(true).AddState("Operating", 1f, true);
			AnimatorTransitions transitions = port.GetComponentInChildren<AnimatorTransitions>(true);
			transitions.Transitions.Find(transition => transition.Parameter == "Operate").State = "Operating";
			transitions.Add("IsOperated", true, "Idle");
		}

		/// <summary>
		/// Tutorial_Esperanza: the escape reported on start, then Electra met on the right, and the next scene.
		/// </summary>
		private static GameObject CreateEsperanza()
		{
			GameObject root = CreateStage(StageNames.Tutorial_Esperanza, -8f);
			AddTutorialController(root, TutorialNames.ReportEscape);
			GameObject electra = CreateChild(root, TutorialNames.MeetElectra.ToString(), GameLayer.Default);
			electra.transform.localPosition = new Vector3(4f, 0f, 0f);
			TutorialSequence sequence = Tutorial.AddSequence(electra, TutorialNames.MeetElectra);
			TutorialEsperanzaCinematic cinematic = electra.AddComponent<TutorialEsperanzaCinematic>();
			NPCTrigger trigger = Tutorial.AddTrigger(electra, new Vector2(1f, 6f));
			PersistentCalls calls = root.GetComponent<PersistentCalls>();
			calls.Add(trigger, "OnEnter", sequence, "CompleteTutorial");
			calls.Add(sequence, "OnEndTutorialCallback", cinematic, "NextScene");
			return root;
		}

		/// <summary>
		/// A teleporter to the next stage: its operate clip is chosen by the character, and it plays once the teleport
		/// is asked for.
		/// </summary>
		internal static StageTeleport CreateTeleport(GameObject parent, float x)
		{
			StageTeleport teleport = CreateMapObject<StageTeleport>(parent, "StageTeleport", x);
			Animator animator = teleport.GetComponentInChildren<Animator>(true);
			animator.AddParameter("Character", AnimatorControllerParameterType.Float);
			animator.AddParameter("IsOperatedTeleport", AnimatorControllerParameterType.Bool);
			teleport.GetComponentInChildren<AnimatorTransitions>(true).Add("IsOperatedTeleport", true, "Operate");
			return teleport;
		}

		/// <summary>
		/// A teleporter saved locked (not locked on start, which would come after a tutorial's unlock on start).
		/// </summary>
		private static StageTeleport CreateLockedTeleport(GameObject parent, float x)
		{
			StageTeleport teleport = CreateTeleport(parent, x);
			SetSerialized(teleport, "m_isLocked", true);
			return teleport;
		}

		private static void AddTutorialController(GameObject root, TutorialNames tutorialName)
		{
			TutorialController controller = CreateChild(root, tutorialName.ToString(), GameLayer.Default)
				.AddComponent<TutorialController>();
			controller.TutorialName = tutorialName;
			controller.TutorialNameString = tutorialName.ToString();
			controller.UseAutoCompleteOnStart = true;
		}

		private static GlobalEventSender AddEventSender(GameObject parent, GlobalEventType eventType, float delayTime)
		{
			GlobalEventSender sender = CreateChild(parent, "GlobalEventSender", GameLayer.Default)
				.AddComponent<GlobalEventSender>();
			sender.SelectedGlobalEventType = eventType;
			sender.SelectedGlobalEventString = eventType.ToString();
			sender.DelayTime = delayTime;
			return sender;
		}
	}
}
