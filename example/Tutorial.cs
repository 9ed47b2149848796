// The host's part for the tutorial: what the first stages' prefabs (Tutorial_Prison, Tutorial_PrisonWeapon) hold for
// their tutorial, built in code from the game's own components and put into the stages built by Stages.cs.
//
// Built: on Tutorial_Prison, the step MeetDoctorInPrison: its TutorialSequence, while the tutorial is not complete,
// prepares the step by bringing out the doctor's trigger (behind the player, on the left); the player walking into it
// opens the doctor's talk (TalkController, the talk of TalkStringData for the Doctor, this stage and this tutorial); the
// talk closed completes the tutorial, whose end (or, once it is complete, the stage's start) brings out the next step,
// ShowManualDash: standing at its manual point shows the dash's card (UITutorialManual). A TutorialBuffController keeps
// the player from attacking (PlayerIgnoreCommand) while the doctor is not met, and takes the buff away once he is. On
// Tutorial_PrisonWeapon, a HUDCanvasController keeps the bottom HUD hidden while EquipEsperanzaMainWeapon is not done.
// The inspector's calls into the UnityEvents are kept by PersistentCalls (MapObjects.cs) and, for
// GameObject.SetActive, by ActiveCalls.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ObmeRix.UI;
using TMPro;

namespace ObmeRix.Example
{
	public static class Tutorial
	{
		/// <summary>
		/// Puts the tutorial's parts into the Tutorial_Prison stage (built inactive) and gives it back.
		/// </summary>
		public static GameObject BuildPrison(GameObject root)
		{
			RegisterManual();
			PersistentCalls calls = root.AddComponent<PersistentCalls>();
			ActiveCalls activeCalls = root.AddComponent<ActiveCalls>();

			TutorialBuffController buff = CreateChild(root, "TutorialBuff", 0f).AddComponent<TutorialBuffController>();
			buff.Name = TutorialNames.MeetDoctorInPrison;
			buff.NameString = buff.Name.ToString();
			buff.NotCompleteAddBuff = new BuffNames[] { BuffNames.PlayerIgnoreCommand };
			buff.CompleteAddBuff = new BuffNames[0];
			buff.CompleteRemoveBuff = new BuffNames[] { BuffNames.PlayerIgnoreCommand };

			GameObject step = CreateChild(root, TutorialNames.MeetDoctorInPrison.ToString(), 0f);
			TutorialSequence sequence = AddSequence(step, TutorialNames.MeetDoctorInPrison);
			TalkController talk = step.AddComponent<TalkController>();
			talk.TutorialName = TutorialNames.MeetDoctorInPrison;
			talk.TutorialNameString = talk.TutorialName.ToString();
			talk.TalkCharacter = NpcNames.Doctor;
			talk.ClosedTalckCallback = new SequenceEvent();

			GameObject doctor = CreateChild(step, "DoctorTrigger", -8f);
			doctor.SetActive(false);
			NPCTrigger trigger = AddTrigger(doctor, new Vector2(1f, 6f));

			// The next step, further left: standing at its manual point shows the dash's card.
			GameObject next = CreateChild(root, TutorialNames.ShowManualDash.ToString(), -12f);
			next.SetActive(false);
			AddSequence(next, TutorialNames.ShowManualDash);
			ManualPoint manual = next.AddComponent<ManualPoint>();
			manual.CommandName = CommandNames.Dash;
			NPCTrigger manualArea = AddTrigger(next, new Vector2(4f, 6f));
			calls.Add(manualArea, "OnEnter", manual, "Spawn");
			calls.Add(manualArea, "OnExit", manual, "Despawn");

			activeCalls.Add(sequence, "OnPrepareTutorialCallback", doctor, true);
			calls.Add(trigger, "OnEnter", talk, "OpenTalkBox");
			activeCalls.Add(trigger, "OnEnter", doctor, false);
			calls.Add(talk, "ClosedTalckCallback", sequence, "CompleteTutorial");
			activeCalls.Add(sequence, "OnEndTutorialCallback", next, true);
			activeCalls.Add(sequence, "OnCompletedTutorialCallback", next, true);
			return root;
		}

		/// <summary>
		/// Puts the tutorial's parts into the Tutorial_PrisonWeapon stage (built inactive) and gives it back: the bottom
		/// HUD (the weapons) stays hidden while the main weapon is not equipped.
		/// </summary>
		public static GameObject BuildPrisonWeapon(GameObject root)
		{
			HUDCanvasController hud = CreateChild(root, "HUDCanvasController", 0f).AddComponent<HUDCanvasController>();
			hud.TutorialName = TutorialNames.EquipEsperanzaMainWeapon;
			hud.TutorialNameString = hud.TutorialName.ToString();
			hud.IsHideBottom = true;
			return root;
		}

		/// <summary>
		/// The card that UITutorialManual shows for a command (spawned by name), following its manual point.
		/// </summary>
		private static void RegisterManual()
		{
			GameObject root = new GameObject("UITutorialManual");
			root.SetActive(false);
			root.AddComponent<RectTransform>();
			root.AddComponent<UIFollowObject>();
			UITutorialManual manual = root.AddComponent<UITutorialManual>();
			manual.ManualName = AddText(root, "Name");
			manual.ManualDesc = AddText(root, "Desc");
			GameObject icon = CreateChild(root, "InputIcon", 0f);
			manual.InputIcon = icon.AddComponent<UIInputIcon>();
			manual.InputIcon.Image = icon.AddComponent<Image>();
			Resources.Register("Prefabs/" + root.name, root);
			root.SetActive(true);
		}

		private static UCBaseText AddText(GameObject parent, string name)
		{
			GameObject textObject = CreateChild(parent, name, 0f);
			UCBaseText text = textObject.AddComponent<UCBaseText>();
			text.TextPro = textObject.AddComponent<TextMeshProUGUI>();
			return text;
		}

		internal static NPCTrigger AddTrigger(GameObject owner, Vector2 size)
		{
			NPCTrigger trigger = owner.AddComponent<NPCTrigger>();
			BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
			box.size = size;
			box.isTrigger = true;
			trigger.TriggerCollider = box;
			trigger.TargetTag = GameTags.None;
			trigger.TargetLayerMask = GameLayer.Mask.Player;
			trigger.OnEnter = new NPCTriggerEnterEvent();
			trigger.OnExit = new NPCTriggerEnterEvent();
			return trigger;
		}

		internal static TutorialSequence AddSequence(GameObject owner, TutorialNames tutorialName)
		{
			TutorialSequence sequence = owner.AddComponent<TutorialSequence>();
			sequence.TutorialName = tutorialName;
			sequence.TutorialNameString = tutorialName.ToString();
			sequence.OnPrepareTutorialCallback = new SequenceEvent();
			sequence.OnStartTutorialCallback = new SequenceEvent();
			sequence.OnEndTutorialCallback = new SequenceEvent();
			sequence.OnCompletedTutorialCallback = new SequenceEvent();
			return sequence;
		}

		private static GameObject CreateChild(GameObject parent, string name, float x)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			child.transform.localPosition = new Vector3(x, 0f, 0f);
			return child;
		}
	}

	/// <summary>
	/// The inspector's GameObject.SetActive calls in a prefab's UnityEvents, as PersistentCalls keeps the calls to
	/// components' methods: added to the events when the clone wakes.
	/// </summary>
	public class ActiveCalls : MonoBehaviour
	{
		public List<Component> Owners = new List<Component>();
		public List<string> Events = new List<string>();
		public List<GameObject> Targets = new List<GameObject>();
		public List<bool> Values = new List<bool>();

		public void Add(Component owner, string eventField, GameObject target, bool value)
		{
			Owners.Add(owner);
			Events.Add(eventField);
			Targets.Add(target);
			Values.Add(value);
		}

		private void Awake()
		{
			for (int i = 0; i < Owners.Count; i++)
			{
				UnityEvent unityEvent = (UnityEvent)Owners[i].GetType().GetField(Events[i]).GetValue(Owners[i]);
				GameObject target = Targets[i];
				bool value = Values[i];
				unityEvent.AddListener(() => target.SetActive(value));
			}
		}
	}
}
