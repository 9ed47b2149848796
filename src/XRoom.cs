/*
 * Runs a room battle as a series of the IWave components found among its children. StartBattle
 * resets the wave counter, fires the sequence start callback and locks Section's collisions. Waves
 * run through StartWave, and each OnEndWave either starts the next wave or, after the last one,
 * calls EndBattle. EndBattle fires the end callback, unlocks the section and sends
 * BATTLE_ROOM_CLEARED.
 */
using UnityEngine;

namespace ObmeRix
{
	public class XRoom : XBehaviour
	{
		public IWave[] Waves;
		public BattleSequence Sequence;
		public StageSection Section;

		protected StageAssetData assetData;
		/// <summary>
		/// Index of the next wave to start; StartWave advances it after starting that wave.
		/// </summary>
		protected int currentWave;

		public virtual BattleTypes BattleType
		{
			get
			{
				return BattleTypes.None;
			}
		}

		public float BattleDelayTime
		{
			get
			{
				// Reads assetData set by Setup, so reading this before Setup throws.
				return this.assetData.BattleDelayTime;
			}
		}

		protected override void OnInit()
		{
			base.OnInit();

			Waves = GetComponentsInChildren<IWave>();
		}

		public void Setup(StageAssetData assetData)
		{
			this.assetData = assetData;
		}

		public virtual void StartBattle()
		{
			// 전투 시작 처리
			currentWave = 0;
			CallStartBattleCallback();
			ActivateSection();
		}

		public virtual void StartedBattle()
		{

		}

		public virtual void StartWave()
		{
			if (Waves != null)
			{
				// Past the last wave, this does nothing.
				if (Waves.Length > currentWave)
				{
					Waves[currentWave++].StartWave();
				}
			}
			else
			{
				Log.Error("XRoom::StartWave() Waves is null.");
			}
		}

		public virtual void OnEndWave()
		{
			if (Waves != null)
			{
				// With three waves, currentWave is 3 once the third wave starts, so that wave's
				// end reaches EndBattle. With no waves, the first OnEndWave ends the battle.
				if (Waves.Length > currentWave)
				{
					StartWave();
				}
				else
				{
					EndBattle();
				}
			}
			else
			{
				Log.Error("XRoom::OnEndWave() Waves is null.");
			}
		}

		public virtual void EndBattle()
		{
			// 전투 종료
			CallEndBattleCallback();
			DeactivateSection();

			// Global Event - Send
			SendGlobalEventOnBossBattleEnd();
		}

		protected void SendGlobalEventOnStageBattleStart()
		{
			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_START, BattleMissions.KillAllMonsters);
		}

		protected void SendGlobalEventOnStageBattleEnd()
		{
			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.KillAllMonsters);
		}

		protected void SendGlobalEventOnBossBattleStart()
		{
			GlobalEvent<BattleTypes>.Send(GlobalEventType.BOSS_ROOM_STARTED, BattleType);
		}

		protected void SendGlobalEventOnBossBattleEnd()
		{
			GlobalEvent.Send(GlobalEventType.BATTLE_ROOM_CLEARED);
		}

		public void CallStartBattleCallback()
		{
			if (Sequence != null)
			{
				Sequence.CallStartSequenceCallback();
			}
		}

		public void CallEndBattleCallback()
		{
			if (Sequence != null)
			{
				Sequence.CallEndSequenceCallback();
			}
		}

		protected void ActivateSection()
		{
			if (Section != null)
			{
				Section.ActivateSection();
			}
		}

		protected void DeactivateSection()
		{
			if (Section != null)
			{
				Section.DeactivateSection();
			}
		}
	}
}
