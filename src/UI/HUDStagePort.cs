/*
 * Stage port HUD showing a collection counter, its currency icon, a countdown and a sliding failed
 * message. It hides its canvas group on init, registers itself with GameApp.port whenever a stage
 * starts, and resets the failed text when a boss room starts. The remaining public methods are
 * called from outside to update each element. Every element is optional, and each setter does
 * nothing when its reference is unassigned.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace ObmeRix.UI
{
	public class HUDStagePort : XBehaviour
	{
		/// <summary>
		/// The failed text rests off to the left at -200, slides past its resting point to 10 and
		/// then settles back at 0.
		/// </summary>
		private const float FAILED_TEXT_START_POSITION_X = -200f;
		private const float FAILED_TEXT_VIA_POSITION_X = 10f;
		private const float FAILED_TEXT_END_POSITION_X = 0f;

		public UICanvasGroupFader Fader;

		public UCBaseImage LastTimeBackgroundImage;
		public UCBaseText LastTimeText;

		public UCBaseText FailedText;
		public UCBaseText CollectValueText;
		public UCBaseImage CollectCurrencyImage;

		private BattleTypes m_battleType;

		protected override void OnInit()
		{
			base.OnInit();

			if (this.Fader == null)
			{
				this.Fader = this.GetComponentInChildren<UICanvasGroupFader>();
			}

			if (this.Fader != null)
			{
				this.Fader.SetAlpha(0f);
			}
		}

		protected override void OnStart()
		{
			base.OnStart();

			// Handlers are registered in OnStart and removed in OnRelease, so they stay active for
			// the whole span between those two calls.
			GlobalEvent.Register(GlobalEventType.STAGE_STARTED, this.OnStageStarted);
			GlobalEvent<BattleTypes>.Register(GlobalEventType.BOSS_ROOM_STARTED, this.OnBattleStarted);
		}

		protected override void OnRelease()
		{
			base.OnRelease();
			GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, this.OnStageStarted);
			GlobalEvent<BattleTypes>.Unregister(GlobalEventType.BOSS_ROOM_STARTED, this.OnBattleStarted);
		}

		private void OnStageStarted()
		{
			if (GameApp.port != null)
			{
				GameApp.port.SetStagePortHUD(this);
			}
		}

		/// <summary>
		/// The failed text is hidden only when a port exists; hiding puts it back off screen for
		/// the new battle.
		/// </summary>
		private void OnBattleStarted(BattleTypes battleType)
		{
			this.m_battleType = battleType;

			if (GameApp.port != null)
			{
				this.HideFailedText();
			}
		}

		public void SetCollectCount(int count, int maxCount)
		{
			if (this.CollectValueText != null)
			{
				// Reaching or passing maxCount switches the formatting of the count. For example,
				// 5 of 5 uses ToErrorString while 3 of 5 uses ToDisableString; the total is always
				// written plain.
				if (count >= maxCount)
				{
					string countString = $"{count.ToErrorString()}/{maxCount}";
					this.CollectValueText.SetText(countString);
				}
				else
				{
					string countString = $"{count.ToDisableString()}/{maxCount}";
					this.CollectValueText.SetText(countString);
				}

				this.CollectValueText.PunchScale1Rewind();
			}
		}

		public void SetCollectCurrency(CurrencyNames currencyName)
		{
			if (this.CollectCurrencyImage != null)
			{
				Sprite image = ResourceManager.LoadSprite(currencyName.GetPixelCurrencyTextureName());
				this.CollectCurrencyImage.SetSprite(image);
			}
		}

		public void ResetCollectLastTime()
		{
			if (this.LastTimeText != null)
			{
				this.LastTimeText.SetText(null);
			}
		}

		public void SetCollectLastTime(float lastTime)
		{
			if (this.LastTimeText != null)
			{
				// Rounded up so that a partial second still counts: 2.1 shows "3", and only values
				// at or below 0 show "0".
				string text = Mathf.CeilToInt(lastTime).ToString();
				this.LastTimeText.SetText(text);
				this.LastTimeText.PunchScale1Rewind();
			}
		}

		public void ShowCollectLastTimeBackground()
		{
			if (this.LastTimeBackgroundImage != null)
			{
				this.LastTimeBackgroundImage.SetEnabled(true);
			}
		}

		public void HideCollectLastTimeBackground()
		{
			if (this.LastTimeBackgroundImage != null)
			{
				this.LastTimeBackgroundImage.SetEnabled(false);
			}
		}

		public void ShowFailedText()
		{
			if (this.FailedText != null)
			{
				// Two chained one-second tweens give an overshoot: the text moves out to 10, then
				// back to 0 once the first tween completes.
				TweenerCore<Vector3, Vector3, VectorOptions> tweener = this.FailedText.rectTransform.DOLocalMoveX(FAILED_TEXT_VIA_POSITION_X, 1f);
				tweener.onComplete = () =>
				{
					tweener = null;
					this.FailedText.rectTransform.DOLocalMoveX(FAILED_TEXT_END_POSITION_X, 1f);
				};
			}
		}

		public void HideFailedText()
		{
			if (this.FailedText != null)
			{
				// Sets x to -200 and also y to 0, so each later show restarts the slide from the
				// same spot.
				this.FailedText.rectTransform.anchoredPosition = FAILED_TEXT_START_POSITION_X * Vector2.right;
			}
		}
	}
}
