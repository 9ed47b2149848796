/*
 * Moves the HUD panels (top, bottom, right, player attack and stage risk) between fixed shown and
 * hidden anchored offsets. Appear and Disappear snap a panel to its starting offset and then start
 * a ProcessMove coroutine that eases it to the other offset over TweenDuration. Show and Hide
 * place the panel at once. The most recently initialised instance is published through the static
 * Instance, which other components use to call these methods.
 */
using DG.Tweening;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// UI의 중심을 담당하는 Canvas 클래스입니다.
	/// </summary>
	public class HUDCanvas : XBehaviour
	{
		public enum AppearTypes
		{
			AppearAndDisappear,
			Appear,
			Disappear,
			Show,
			Hide,

			/// <summary>
			/// None is pinned to 999, outside the 0 to 4 run of the other members.
			/// </summary>
			None = 999
		}


		public static HUDCanvas Instance;

		public RectTransform HUDRect;

		public RectTransform TopHUD;
		public RectTransform BossGaugeHUD;
		public RectTransform StageRiskHUD;
		public RectTransform StagePortHUD;

		public RectTransform BottomHUD;
		public RectTransform PlayerGaugeHUD;
		public RectTransform PlayerAttackHUD;

		public RectTransform LeftHUD;
		public RectTransform MissionHUD;

		public RectTransform RightHUD;
		public RectTransform PlayerCurrency;

		/// <summary>
		/// TweenDuration is compared with accumulated Time.fixedDeltaTime, so it is in seconds; a
		/// zero or negative value skips the easing loop and places the panel straight on its
		/// target.
		/// </summary>
		public float TweenDuration;

		public ObmeRix.UI.HUDStageRisk StageRisk;

		/// <summary>
		/// Starts false, so the first SwitchHUD call shows the HUD; only SwitchHUD changes this
		/// flag.
		/// </summary>
		private bool m_isShow = false;

		/// <summary>
		/// The top panel rests at y -50 when shown and y 400 when hidden, the bottom panels at y 0
		/// and y -400, and the right panel at x 0 and x 400.
		/// </summary>
		private const float HUD_TOP_SHOW_POSITION_Y = -50.0f;
		private const float HUD_TOP_HIDE_POSITION_Y = 400.0f;
		private const float HUD_BOTTOM_SHOW_POSITION_Y = 0.0f;
		private const float HUD_BOTTOM_HIDE_POSITION_Y = -400.0f;
		private const float HUD_RIGHT_SHOW_POSITION_X = 0.0f;
		private const float HUD_RIGHT_HIDE_POSITION_X = 400.0f;



		public bool IsShow
		{
			get { return m_isShow; }
		}


		protected override void OnInit()
		{
			base.OnInit();

			Instance = this;
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();

			// Appear and Disappear events animate only the top and bottom panels, while Show and
			// Hide events place the top, right and bottom panels at once.
			GlobalEvent.Register(GlobalEventType.UI_APPEAR_HUD, AppearHUD);
			GlobalEvent.Register(GlobalEventType.UI_DISAPPEAR_HUD, DisappearHUD);
			GlobalEvent.Register(GlobalEventType.UI_SHOW_HUD, ShowHUD);
			GlobalEvent.Register(GlobalEventType.UI_HIDE_HUD, HideHUD);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();

			GlobalEvent.Unregister(GlobalEventType.UI_APPEAR_HUD, AppearHUD);
			GlobalEvent.Unregister(GlobalEventType.UI_DISAPPEAR_HUD, DisappearHUD);
			GlobalEvent.Unregister(GlobalEventType.UI_SHOW_HUD, ShowHUD);
			GlobalEvent.Unregister(GlobalEventType.UI_HIDE_HUD, HideHUD);
		}

		private void AppearHUD()
		{
			AppearTopHUD();
			AppearBottomHUD();
		}

		private void DisappearHUD()
		{
			DisappearTopHUD();
			DisappearBottomHUD();
		}


		/// <summary>
		/// The flag is flipped before the panels move, so IsShow reports the state after the call;
		/// event-driven ShowHUD and HideHUD calls leave the flag unchanged.
		/// </summary>
		public void SwitchHUD()
		{
			if (m_isShow)
			{
				m_isShow = false;
				HideHUD();
			}
			else
			{
				m_isShow = true;
				ShowHUD();
			}
		}

		private void ShowHUD()
		{
			ShowTopHUD();
			ShowRightHUD();
			ShowBottomHUD();
		}

		private void HideHUD()
		{
			HideTopHUD();
			HideRightHUD();
			HideBottomHUD();
		}



		/// <summary>
		/// Eases rect from its anchored position at coroutine start to targetPosition with an
		/// OutCubic curve, taking one step per physics update. elapsedTime grows by
		/// Time.fixedDeltaTime after each wait, so t rises toward 1; with duration 0.5 and a 0.02
		/// step the loop runs about 25 times. The last pass can push t past 1, and the assignment
		/// after the loop sets the exact target in every case, including when the loop never runs.
		/// </summary>
		private IEnumerator ProcessMove(RectTransform rect, Vector3 targetPosition, float duration)
		{
			// A single WaitForFixedUpdate object is reused for every iteration.
			var wait = new WaitForFixedUpdate();

			// The start position is read once, so later steps all ease from this origin and not
			// from the previous step's position.
			var startPosition = (Vector3)rect.anchoredPosition;

			var elapsedTime = 0.0f;
			while (elapsedTime < duration)
			{
				yield return wait;

				elapsedTime += Time.fixedDeltaTime;

				float t = elapsedTime / duration;
				var x = Easing.EasingByType(Easing.Type.OutCubic,
					startPosition.x, targetPosition.x, t);
				var y = Easing.EasingByType(Easing.Type.OutCubic,
					startPosition.y, targetPosition.y, t);

				// anchoredPosition is a Vector2, so only the x and y of this vector are applied.
				Vector3 targetPos = new Vector3(x, y);
				rect.anchoredPosition = targetPos;
			}

			rect.anchoredPosition = targetPosition;
		}

		private void AppearTopHUD()
		{
			if (TopHUD != null)
			{
				// The panel is snapped to its hidden offset first, so the slide always starts off
				// screen wherever the panel was.
				TopHUD.anchoredPosition = Vector3.up * HUD_TOP_HIDE_POSITION_Y;

				StartCoroutine(ProcessMove(TopHUD,
					Vector3.up * HUD_TOP_SHOW_POSITION_Y, TweenDuration));
			}
		}

		private void DisappearTopHUD()
		{
			if (TopHUD != null)
			{
				// This mirrors Appear: the panel is snapped to its shown offset and then slides to
				// the hidden one.
				TopHUD.anchoredPosition = Vector3.up * HUD_TOP_SHOW_POSITION_Y;

				StartCoroutine(ProcessMove(TopHUD,
					Vector3.up * HUD_TOP_HIDE_POSITION_Y, TweenDuration));
			}
		}

		public void ShowTopHUD()
		{
			if (TopHUD != null)
			{
				TopHUD.anchoredPosition = Vector3.up * HUD_TOP_SHOW_POSITION_Y;
			}
		}

		public void HideTopHUD()
		{
			if (TopHUD != null)
			{
				TopHUD.anchoredPosition = Vector3.up * HUD_TOP_HIDE_POSITION_Y;
			}
		}

		public void AppearBottomHUD()
		{
			if (BottomHUD != null)
			{
				BottomHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y;

				StartCoroutine(ProcessMove(BottomHUD,
					Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y, TweenDuration));
			}
		}

		private void DisappearBottomHUD()
		{
			if (BottomHUD != null)
			{
				BottomHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y;

				StartCoroutine(ProcessMove(BottomHUD,
					Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y, TweenDuration));
			}
		}

		public void ShowBottomHUD()
		{
			if (BottomHUD != null)
			{
				BottomHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y;
			}
		}

		public void HideBottomHUD()
		{
			if (BottomHUD != null)
			{
				BottomHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y;
			}
		}



		public void AppearRightHUD()
		{
			if (RightHUD != null)
			{
				// The right panel moves along x only, so y stays at 0 in both offsets.
				RightHUD.anchoredPosition = Vector3.right * HUD_RIGHT_HIDE_POSITION_X;

				StartCoroutine(ProcessMove(RightHUD,
					Vector3.right * HUD_RIGHT_SHOW_POSITION_X, TweenDuration));
			}
		}

		private void DisappearRightHUD()
		{
			if (RightHUD != null)
			{
				RightHUD.anchoredPosition = Vector3.right * HUD_RIGHT_SHOW_POSITION_X;

				StartCoroutine(ProcessMove(RightHUD,
					Vector3.right * HUD_RIGHT_HIDE_POSITION_X, TweenDuration));
			}
		}

		public void ShowRightHUD()
		{
			if (RightHUD != null)
			{
				RightHUD.anchoredPosition = Vector3.right * HUD_RIGHT_SHOW_POSITION_X;
			}
		}

		public void HideRightHUD()
		{
			if (RightHUD != null)
			{
				RightHUD.anchoredPosition = Vector3.right * HUD_RIGHT_HIDE_POSITION_X;
			}
		}



		public void AppearPlayerAttackHUD()
		{
			if (PlayerAttackHUD != null)
			{
				// The player attack panel reuses the bottom panel's offsets and slides between y
				// -400 and y 0.
				PlayerAttackHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y;

				StartCoroutine(ProcessMove(PlayerAttackHUD,
					Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y, TweenDuration));
			}
		}

		public void DisappearPlayerAttackHUD()
		{
			if (PlayerAttackHUD != null)
			{
				PlayerAttackHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y;

				StartCoroutine(ProcessMove(PlayerAttackHUD,
					Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y, TweenDuration));
			}
		}

		public void ShowPlayerAttackHUD()
		{
			if (PlayerAttackHUD != null)
			{
				PlayerAttackHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y;
			}
		}

		public void HidePlayerAttackHUD()
		{
			if (PlayerAttackHUD != null)
			{
				PlayerAttackHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y;
			}
		}


		/// <summary>
		/// Fading goes through the HUDStageRisk component, which is separate from the StageRiskHUD
		/// rect that the methods below move.
		/// </summary>
		public void FadeInStageRisk()
		{
			if (StageRisk != null)
			{
				StageRisk.FadeIn();
			}
		}

		public void FadeOutStageRisk()
		{
			if (StageRisk != null)
			{
				StageRisk.FadeOut();
			}
		}

		public void AppearStageRiskHUD()
		{
			if (StageRiskHUD != null)
			{
				// The stage risk panel also reuses the bottom offsets.
				StageRiskHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y;

				StartCoroutine(ProcessMove(StageRiskHUD,
					Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y, TweenDuration));
			}
		}

		public void DisappearStageRiskHUD()
		{
			if (StageRiskHUD != null)
			{
				StageRiskHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y;

				StartCoroutine(ProcessMove(StageRiskHUD,
					Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y, TweenDuration));
			}
		}

		public void ShowStageRiskHUD()
		{
			if (StageRiskHUD != null)
			{
				StageRiskHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_SHOW_POSITION_Y;
			}
		}

		public void HideStageRiskHUD()
		{
			if (StageRiskHUD != null)
			{
				StageRiskHUD.anchoredPosition = Vector3.up * HUD_BOTTOM_HIDE_POSITION_Y;
			}
		}
	}
}
