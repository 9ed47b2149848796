/*
 * Shows one mission text widget per active battle mission, driven entirely by global mission
 * events. Start and update events look up the widget for the mission in MissionTexts, spawning one
 * under this HUD the first time, and then refresh its text with no, one or several integer
 * arguments. Success and failure events mark the widget, schedule its despawn after a one-second
 * delay and drop it from the dictionary at once, so a later event for the same mission spawns a
 * fresh widget. Success and failure events for a mission with no widget do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix.UI
{
	/// <summary>
	/// HUD 미션
	/// </summary>
	public class HUDMission : XBehaviour
	{
		/// <summary>
		/// Seconds a finished mission's widget stays visible in its success or failure state before
		/// it despawns.
		/// </summary>
		private const float MISSION_DESPAWN_DELAY_TIME = 1f;

		/// <summary>
		/// Holds at most one widget per mission; an entry exists from the first start or update
		/// event until a success or failure event removes it.
		/// </summary>
		public Dictionary<BattleMissions, UCMissionText> MissionTexts = new Dictionary<BattleMissions, UCMissionText>();

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			GlobalEvent<BattleMissions>.Register(GlobalEventType.UI_MISSION_START, OnMissionStart);
			GlobalEvent<BattleMissions>.Register(GlobalEventType.UI_MISSION_UPDATE, OnMissionUpdate);
			GlobalEvent<BattleMissions, int>.Register(GlobalEventType.UI_MISSION_UPDATE_WITH_ARGUMENT, OnMissionUpdate);
			GlobalEvent<BattleMissions, int[]>.Register(GlobalEventType.UI_MISSION_UPDATE_WITH_ARGUMENTS, OnMissionUpdate);
			GlobalEvent<BattleMissions>.Register(GlobalEventType.UI_MISSION_SUCCESS, OnMissionSuccess);
			GlobalEvent<BattleMissions, int[]>.Register(GlobalEventType.UI_MISSION_SUCCESS_WITH_ARGUMENTS, OnMissionSuccess);
			GlobalEvent<BattleMissions>.Register(GlobalEventType.UI_MISSION_FAILURE, OnMissionFailure);
		}

		/// <summary>
		/// Must undo exactly the registrations above, pairing each event type with the same handler
		/// overload, or a released HUD keeps receiving mission events.
		/// </summary>
		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent<BattleMissions>.Unregister(GlobalEventType.UI_MISSION_START, OnMissionStart);
			GlobalEvent<BattleMissions>.Unregister(GlobalEventType.UI_MISSION_UPDATE, OnMissionUpdate);
			GlobalEvent<BattleMissions, int>.Unregister(GlobalEventType.UI_MISSION_UPDATE_WITH_ARGUMENT, OnMissionUpdate);
			GlobalEvent<BattleMissions, int[]>.Unregister(GlobalEventType.UI_MISSION_UPDATE_WITH_ARGUMENTS, OnMissionUpdate);
			GlobalEvent<BattleMissions>.Unregister(GlobalEventType.UI_MISSION_SUCCESS, OnMissionSuccess);
			GlobalEvent<BattleMissions, int[]>.Unregister(GlobalEventType.UI_MISSION_SUCCESS_WITH_ARGUMENTS, OnMissionSuccess);
			GlobalEvent<BattleMissions>.Unregister(GlobalEventType.UI_MISSION_FAILURE, OnMissionFailure);
		}

		/// <summary>
		/// Start and all update handlers share the same lazy creation, so an update that arrives
		/// without a prior start still shows the mission.
		/// </summary>
		private void OnMissionStart(BattleMissions mission)
		{
			if (!MissionTexts.ContainsKey(mission))
			{
				UCMissionText missionText = SpawnMissionText();
				MissionTexts.Add(mission, missionText);
				MissionTexts[mission].Spawn();
			}

			MissionTexts[mission].SetText(mission);
		}

		private void OnMissionUpdate(BattleMissions mission)
		{
			if (!MissionTexts.ContainsKey(mission))
			{
				UCMissionText missionText = SpawnMissionText();
				MissionTexts.Add(mission, missionText);
				MissionTexts[mission].Spawn();
			}

			MissionTexts[mission].SetText(mission);
		}

		private void OnMissionUpdate(BattleMissions mission, int argument)
		{
			if (!MissionTexts.ContainsKey(mission))
			{
				UCMissionText missionText = SpawnMissionText();
				MissionTexts.Add(mission, missionText);
				MissionTexts[mission].Spawn();
			}

			MissionTexts[mission].SetText(mission, argument);
		}

		private void OnMissionUpdate(BattleMissions mission, int[] arguments)
		{
			if (!MissionTexts.ContainsKey(mission))
			{
				UCMissionText missionText = SpawnMissionText();
				MissionTexts.Add(mission, missionText);
				MissionTexts[mission].Spawn();
			}

			MissionTexts[mission].SetText(mission, arguments);
		}

		private void OnMissionSuccess(BattleMissions mission)
		{
			if (MissionTexts.ContainsKey(mission))
			{
				MissionTexts[mission].Success();
				MissionTexts[mission].Despawn(MISSION_DESPAWN_DELAY_TIME);
				// The entry is removed right after the delayed despawn is scheduled, so the widget
				// finishes on its own while the mission key is already free for a new start.
				MissionTexts.Remove(mission);
			}
		}

		private void OnMissionSuccess(BattleMissions mission, int[] arguments)
		{
			if (MissionTexts.ContainsKey(mission))
			{
				MissionTexts[mission].Success();
				// The final argument values are written after Success, so the widget shows the
				// completed values during its last second.
				MissionTexts[mission].SetText(mission, arguments);
				MissionTexts[mission].Despawn(MISSION_DESPAWN_DELAY_TIME);
				MissionTexts.Remove(mission);
			}
		}

		private void OnMissionFailure(BattleMissions mission)
		{
			if (MissionTexts.ContainsKey(mission))
			{
				MissionTexts[mission].Fail();
				MissionTexts[mission].Despawn(MISSION_DESPAWN_DELAY_TIME);
				MissionTexts.Remove(mission);
			}
		}

		private UCMissionText SpawnMissionText()
		{
			// Spawned as a child of this HUD; the local scale is then forced to one, whatever the
			// scale of the spawned instance.
			UCMissionText result = ResourceManager.SpawnPrefab<UCMissionText>("UCMissionText", transform);
			result.transform.localScale = Vector3.one;
			return result;
		}
	}
}
