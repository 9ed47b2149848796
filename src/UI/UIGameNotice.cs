/*
 * Shows a notice text on a background that is sized to fit the text. The first instance to run
 * OnInit becomes the static Instance. Callers set the text and then call Show, Hide or FadeOut,
 * each of which changes the alpha of both parts.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI {
	public class UIGameNotice : XBehaviour {
		public static UIGameNotice Instance;
		public UCBaseImage Background;
		public UCBaseText NoticeText;
		public Vector2 BackgroundAddSize;

		private const float NOTICE_DURATION = 2f;

		protected override void OnInit() {
			base.OnInit();

			if (Instance == null) {
				Instance = this;
			}
		}

		protected override void OnStart() {
			base.OnStart();

			Hide();
		}

		public void SetText(string content) {
			if (NoticeText != null) {
				NoticeText.SetText(content);
			}

			// The resize is queued through CoroutineEx.NextFrame after the new text is set, so the
			// size it reads reflects that text.
			StartCoroutine(CoroutineEx.NextFrame(RefreshBackgroundSizeByTextSize));
		}

		public void Show() {
			if (NoticeText != null) {
				NoticeText.SetAlpha(1f);
			}

			if (Background != null) {
				Background.SetAlpha(1f);
			}
		}

		public void Hide() {
			if (NoticeText != null) {
				NoticeText.SetAlpha(0f);
				NoticeText.StopFadeOut();
			}

			if (Background != null) {
				Background.SetAlpha(0f);
			}
		}

		public void FadeOut() {
			if (NoticeText != null) {
				NoticeText.FadeOut(NOTICE_DURATION);
			}
			if (Background != null) {
				Background.FadeOut(NOTICE_DURATION);
			}
		}

		private void RefreshBackgroundSizeByTextSize() {
			if (Background != null) {
				if (NoticeText != null) {
					// Example: a text size of 200 by 40 plus a BackgroundAddSize of 20 by 10 gives
					// a background of 220 by 50.
					Background.SetSize(NoticeText.TextSizeDelta + BackgroundAddSize);
				}
			}
		}
	}
}
