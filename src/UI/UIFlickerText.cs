/*
 * Makes a legacy Text and/or a TextMeshPro label blink by cross-fading its tint between
 * OriginalColor and TargetColor in a coroutine. OnStart captures the label's colour as
 * OriginalColor and can begin blinking at once. StartBlink restarts the loop from the original
 * colour, and StopBlink ends it with the label at TargetColor. Each cycle waits Delay (skipped
 * when zero), fades to TargetColor over Interval, waits Interval, fades back over Interval and
 * waits again, until the object is no longer active in the hierarchy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UIFlickerText : XBehaviour
	{
		public Text      Text;
		public TMPro.TextMeshProUGUI TextPro;

		public float     Delay;
		public float     Interval;

		/// <summary>
		/// Overwritten in OnStart by the label's own colour. When both labels are assigned, the
		/// TextMeshPro colour wins because it is read last.
		/// </summary>
		public Color     OriginalColor;
		public Color     TargetColor;

		public bool      IsBlinkOnStart;

		/// <summary>
		/// Kept so that StartBlink and StopBlink can stop the running loop before another one
		/// starts.
		/// </summary>
		public Coroutine BlinkCoroutine;

        #region Main

        protected override void OnStart()
        {
            base.OnStart();

			if (this.Text != null)
			{
				this.OriginalColor = this.Text.GetComponent<Graphic>().color;
			}

            if (this.TextPro != null)
            {
                this.OriginalColor = this.TextPro.GetComponent<Graphic>().color;
            }



			if (IsBlinkOnStart)
			{
				this.BlinkCoroutine = this.StartCoroutine(this.ProcessBlink());
			}
        }

        #endregion Main

        #region Blink

        public void StartBlink()
		{
			if (this.BlinkCoroutine != null)
			{
				this.StopCoroutine(this.BlinkCoroutine);
				this.BlinkCoroutine = null;
			}

			if (this.Text != null)
			{
				this.Text.GetComponent<Graphic>().color = OriginalColor;
			}

            if (this.TextPro != null)
            {
                this.TextPro.GetComponent<Graphic>().color = OriginalColor;
            }



			this.BlinkCoroutine = this.StartCoroutine(this.ProcessBlink());
		}

		public void StopBlink()
		{
			if (this.BlinkCoroutine != null)
			{
				this.StopCoroutine(this.BlinkCoroutine);
				this.BlinkCoroutine = null;
			}

			if (this.Text != null)
			{
				this.Text.GetComponent<Graphic>().color = TargetColor;
				// CrossFadeColor tints the canvas renderer on top of the Graphic colour. A
				// zero-length fade to white removes any tint left by an unfinished fade, so
				// TargetColor shows unaltered.
				this.Text.GetComponent<Graphic>().CrossFadeColor(Color.white, 0f, true, true);
			}

            if (this.TextPro != null)
            {
                this.TextPro.GetComponent<Graphic>().color = TargetColor;
                this.TextPro.GetComponent<Graphic>().CrossFadeColor(Color.white, 0f, true, true);
            }


		}

		private IEnumerator ProcessBlink()
		{
			// The wait objects are built once per run, so changes to Delay or Interval take effect
			// only after the coroutine is restarted.
			var waitDelay = new WaitForSeconds(this.Delay);
			var waitDuration = new WaitForSeconds(this.Interval);

			// The loop also ends when the object is deactivated, so the blink does not resume by
			// itself on re-enable.
			while (this.ActiveInHierarchy)
			{
				// 대기
				if (Mathf.Approximately(this.Delay, 0f) == false)
				{
					yield return waitDelay;
				}

				// 텍스트 숨김
				if (this.Text != null)
				{
					// The fade follows scaled time (ignoreTimeScale false) and also fades alpha
					// (useAlpha true).
					this.Text.GetComponent<Graphic>().CrossFadeColor(this.TargetColor, this.Interval, false, true);
				}
                if (this.TextPro != null)
                {
                    this.TextPro.GetComponent<Graphic>().CrossFadeColor(this.TargetColor, this.Interval, false, true);
                }

				yield return waitDuration;

				// 텍스트 보임
				if (this.Text != null)
				{
					this.Text.GetComponent<Graphic>().CrossFadeColor(this.OriginalColor, this.Interval, false, true);
				}
                if (this.TextPro != null)
                {
                    this.TextPro.GetComponent<Graphic>().CrossFadeColor(this.OriginalColor, this.Interval, false, true);
                }

				yield return waitDuration;
			}
		}
        #endregion Blink
    }
}
