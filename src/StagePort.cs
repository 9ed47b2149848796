/*
 * Stage port map object that the player must unlock and then operate. It collects one currency
 * toward a target count and shows progress on a bar and a HUD. Operating it spawns the bar. After
 * the operate VFX duration it sends mission success and STAGE_PORT_OPERATE. AddCollectCount adds
 * matching currency, and the reward animation event spawns the collected amount and resets the
 * count. When the battle room is cleared the port is marked operated, the nova activates and the
 * bar is removed.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	public class StagePort : MapObject
	{
		public float UnlockAnotherMapObjectDelayTime;

		public DropObjectSpawnerFromPort CollectSpawner;

		public StageNova Nova;

		private ObmeRix.UI.HUDStagePort m_HUD;

		private CurrencyNames m_collectCurrency;

		private int m_collectMaxCount;

		private int m_collectCount;

		protected override void OnInit()
		{
			base.OnInit();
			// The most recently initialized port replaces GameApp.port.
			GameApp.port = this;
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			GlobalEvent.Register(GlobalEventType.BATTLE_ROOM_CLEARED, OnBattleRoomCleared);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent.Unregister(GlobalEventType.BATTLE_ROOM_CLEARED, OnBattleRoomCleared);
		}

		public override void Lock()
		{
			base.Lock();
		}

		public void PlayLockAnimation()
		{
			if (m_animator != null)
			{
				m_animator.Lock();
			}
		}

		public override void Unlock()
		{
			base.Unlock();
			// Unlocking also readies battle progress and updates the OperatePort mission in the
			// UI.
			GameApp.data.progress.OnReadyBattle();
			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_UPDATE, BattleMissions.OperatePort);
		}

		public override bool TryOperate(PlayerCharacter player)
		{
			// The warning goes to CharacterManager.playerCharacter rather than to the player
			// argument.
			if (IsLocked)
			{
				CharacterManager.playerCharacter.SpawnFloatyWarningText(WarningTypes.StageportLocked);
				return false;
			}
			if (IsOperated)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The value text and images are cleared after the bar spawns. Rollback later fills them
		/// back in.
		/// </summary>
		public override void Operate()
		{
			base.Operate();
			SpawnProgressBar();
			ResetProgressBarValue();
			HideProgressBarValueImage();
			HideProgressBarDescImage();
			StartSendGlobalEventOperatePort();
		}

		public void ForceOperated()
		{
			// The flag is set directly before Operated runs, so the port counts as operated
			// without going through Operate.
			m_isOperated = true;
			Operated();
		}

		public override void Rollback()
		{
			base.Rollback();
			DespawnOperateSFX();
			ShowHUDFailedText();
			RefreshProgressBarValueText();
			ShowProgressBarValueImage();
		}

		public override void OnAnimationRewardEvent()
		{
			StartHitEffect();
			SpawnCollectCurrency();
			RefreshHUDCollectCount();
		}

		public void SetStagePortHUD(ObmeRix.UI.HUDStagePort hud)
		{
			m_HUD = hud;
			RefreshHUDCollectCount();
		}

		/// <summary>
		/// Amounts in any other currency are ignored. The bar animates before the count changes
		/// because it reads the old count, for example count 3, max 10, add 2 animates from 0.3 to
		/// 0.5.
		/// </summary>
		public void AddCollectCount(CurrencyNames currency, int addCount)
		{
			if (m_collectCurrency != currency)
			{
				return;
			}
			IncreaseCollectProgressBar(addCount);
			m_collectCount += addCount;
			StartHitEffect();
			RefreshCollectProgressBarDescText();
			RefreshHUDCollectCount();
		}

		public void SetCollect(CurrencyNames currency, int maxCount)
		{
			m_collectCurrency = currency;
			m_collectMaxCount = maxCount;
			RefreshHUDCollectCount();
			RefreshHUDCollectCurrency();
		}

		public void HalfCollect()
		{
			// Mathf.RoundToInt rounds halves to even: 5 becomes 2 (2.5) and 7 becomes 4 (3.5).
			m_collectCount = Mathf.RoundToInt(m_collectCount * 0.5f);
			RefreshHUDCollectCount();
		}

		public void SpawnCollectCurrency()
		{
			// This spawns the inherited Currency with the current count and resets the count.
			// Without a spawner the count is kept.
			if (CollectSpawner != null)
			{
				CollectSpawner.Spawn(Currency, m_collectCount);
				m_collectCount = 0;
			}
		}

		public bool TryCompleteCollect()
		{
			return m_collectCount >= m_collectMaxCount;
		}

		public void SetCollectLastTime(float lastTime)
		{
			// The mission UI gets whole seconds rounded up, for example 2.1 becomes 3. A time of
			// about zero hides and resets the HUD timer.
			int[] arguments = new int[1] { Mathf.CeilToInt(lastTime) };
			GlobalEvent<BattleMissions, int[]>.Send(GlobalEventType.UI_MISSION_UPDATE_WITH_ARGUMENTS, BattleMissions.Collect, arguments);
			if (m_HUD != null)
			{
				if (Mathf.Approximately(lastTime, 0f))
				{
					m_HUD.HideCollectLastTimeBackground();
					m_HUD.ResetCollectLastTime();
				}
				else
				{
					m_HUD.SetCollectLastTime(lastTime);
					m_HUD.ShowCollectLastTimeBackground();
				}
			}
		}

		public override void SpawnProgressBar()
		{
			if (m_progressBar == null)
			{
				m_progressBar = ResourceManager.SpawnStagePortBar(base.transform, m_progressBarOffset);
			}
		}

		private void IncreaseCollectProgressBar(int addCount)
		{
			if (m_progressBar != null)
			{
				float fromValue = (float)m_collectCount / m_collectMaxCount;
				float toValue = (float)(m_collectCount + addCount) / m_collectMaxCount;
				m_progressBar.Increase(fromValue, toValue);
			}
		}

		private void RefreshCollectProgressBarDescText()
		{
			if (!(m_progressBar == null))
			{
				// The label changes only at or above the target: exactly at max it shows
				// "Charged", above it "OverCharged", and below it nothing changes.
				if (m_collectCount == m_collectMaxCount)
				{
					m_progressBar.SetDescText("Charged");
					m_progressBar.PunchScale1DescText();
				}
				else if (m_collectCount > m_collectMaxCount)
				{
					m_progressBar.SetDescText("OverCharged");
					m_progressBar.PunchScale1DescText();
				}
			}
		}

		private void ResetProgressBarValue()
		{
			if (m_progressBar != null)
			{
				m_progressBar.SetValueText(null);
			}
		}

		private void RefreshProgressBarValueText()
		{
			if (m_progressBar != null)
			{
				// The text takes the form count/max, with the count formatted by
				// StringGetter.ToDisableString.
				string text = $"{StringGetter.ToDisableString(m_collectCount)}/{m_collectMaxCount}";
				m_progressBar.SetValueText(text);
			}
		}

		private void ShowProgressBarValueImage()
		{
			if (m_progressBar != null)
			{
				// The currency image is shown only if its sprite loads.
				Sprite sprite = ResourceManager.LoadSprite(SpriteEx.GetPixelCurrencyTextureName(m_collectCurrency));
				if (sprite != null)
				{
					m_progressBar.SetValueImageSprite(sprite);
					m_progressBar.ShowValueImage();
				}
			}
		}

		private void HideProgressBarValueImage()
		{
			if (m_progressBar != null)
			{
				m_progressBar.HideValueImage();
			}
		}

		private void HideProgressBarDescImage()
		{
			if (m_progressBar != null)
			{
				m_progressBar.HideDescImage();
			}
		}

		private void RefreshHUDCollectCount()
		{
			if (m_HUD != null)
			{
				m_HUD.SetCollectCount(m_collectCount, m_collectMaxCount);
			}
		}

		private void RefreshHUDCollectCurrency()
		{
			if (m_HUD != null)
			{
				m_HUD.SetCollectCurrency(m_collectCurrency);
			}
		}

		private void ShowHUDFailedText()
		{
			if (m_HUD != null)
			{
				m_HUD.ShowFailedText();
			}
		}

		protected void OnBattleRoomCleared()
		{
			Operated();
			ActivateNova();
			DespawnProgressBar();
		}

		public void OnStageRewardOperatedExtern()
		{
			// Nothing happens until all door stages are cleared. A stage that leads to a door
			// stops here. Otherwise a non-boss stage also plays the teleporter spawn, and in both
			// remaining cases another map object is unlocked after the delay.
			if (!GameApp.data.stage.CheckClearedAllDoorStage())
			{
				return;
			}
			StageAsset stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
			if (!stageAsset.CheckStageToDoor())
			{
				if (!stageAsset.CheckStageToBoss())
				{
					SpawnTeleporter();
				}
				StartUnlockAnotherMapObject();
			}
		}

		public void StartUnlockAnotherMapObject()
		{
			StartCoroutine(ProcessUnlockAnotherMapObject());
		}

		private void StartSendGlobalEventOperatePort()
		{
			StartCoroutine(ProcessSendGlobalEventOperatePort());
		}

		/// <summary>
		/// Without a VFX, or with one of zero duration, both events are sent at once. They always
		/// go in this order: mission success, then STAGE_PORT_OPERATE.
		/// </summary>
		private System.Collections.IEnumerator ProcessSendGlobalEventOperatePort()
		{
			if (m_operateVFX != null && !Mathf.Approximately(0f, m_operateVFX.Duration))
			{
				yield return new WaitForSeconds(m_operateVFX.Duration);
			}
			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.OperatePort);
			GlobalEvent.Send(GlobalEventType.STAGE_PORT_OPERATE);
		}

		public void SpawnTeleporter()
		{
			if (m_animator != null)
			{
				m_animator.Play("TeleporterSpawn");
			}
		}

		public void UnlockAnotherMapObject()
		{
			if (m_anotherMapObject != null)
			{
				m_anotherMapObject.Unlock();
			}
		}

		private void StartRewardCinematic()
		{
			if (!(m_anotherMapObject == null) && !GameApp.data.tutorial.IsComplete(TutorialNames.OperateTeleporter))
			{
				GameApp.data.tutorial.Complete(TutorialNames.OperateTeleporter);
				ProCamera.XMainCamera.Instance.PlayRewardCinematic(m_anotherMapObject.transform);
			}
		}

		private System.Collections.IEnumerator ProcessUnlockAnotherMapObject()
		{
			yield return new WaitForSeconds(UnlockAnotherMapObjectDelayTime);
			UnlockAnotherMapObject();
		}

		private void StartHitEffect()
		{
			if (m_renderer != null)
			{
				m_renderer.StartHitEffect(0.1f);
			}
		}

		private void ActivateNova()
		{
			if (Nova != null)
			{
				Nova.Activate();
			}
		}
	}
}
