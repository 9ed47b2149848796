/*
 * Shows one floating combat text, either a line of text or a number, that can drift, fades and
 * then despawns itself. SetFontType picks the matching XFloatyTextInfo from Guide and applies its
 * offset with optional random jitter, font size, colour, velocity, move delay, fade-out, critical
 * icon and despawn timer. Move then shifts Rect by the velocity each time it is called, once
 * moving is allowed. SetText and SetNumber choose which of the two parts is active, and AddNumber
 * adds to the last number shown. Recycle restarts position, punch scale, fade and despawn on an
 * instance already on screen, using the stored font type.
 */
using UnityEngine;

namespace ObmeRix.UI
{
    public class XFloatyText : XBehaviour
	{
		/// <summary>
		/// Content is 0 and each following type counts up by one; Guide entries are looked up by
		/// these values.
		/// </summary>
		public enum FontTypes : int
		{
			Content = 0,

			Damage,
			ElectricDamage,
			IgnitionDamage,
			FrozenDamage,
			CriticalDamage,
			Execution,
			Barrier,
			Heal,
			Bleeding,
			Poisoning,
			Mana,
		}

		// 움직이는 오브젝트
		public Transform       Rect;            

		// 자동 해제
		public AutoDespawn     AutoDespawn;     
		/// <summary>
		/// Supplies the per-type settings. ApplyFontType does nothing when Guide is unassigned or
		/// has no entry for the type.
		/// </summary>
		public XFloatyTextGuide Guide;

		// 텍스트
		public UCBaseText      ContentText;
		public UCBaseText      NumberText;
		public UITextBackground ContentBackground;
		public UITextBackground NumberBackground;

		public UCBaseImage     CriticalIcon;

		public UIFollowObject FollowObject;

        #region Member Variables

        // 움직임 가능 여부
        private bool           m_isMovable;

		// 속도
		private Vector3        m_velocity;

		// 숫자
		private int            m_number;

        // 폰트 타입
        private FontTypes m_fontType;

		#endregion Member Variables

		/// <summary>
		/// Velocity is in local units per second. Example: (0, 100) over a 0.02 s frame raises Rect
		/// by 2. Nothing moves until StartWaitMove has allowed it, or when the velocity is zero.
		/// </summary>
		public void Move()
		{
			if (!m_isMovable)
				return;

			if (this.Rect == null)
				return;

			if (m_velocity.IsZero())
				return;

            this.Rect.transform.localPosition += m_velocity * Time.deltaTime;
        }

        /// <summary>
        /// Stopping the old despawn and fade first keeps earlier timers from firing mid-restart.
        /// Here the despawn waits FadeOutDelayTime plus FadeOutDuration, for example 0.5 + 1 = 1.5
        /// s.
        /// </summary>
        public void Recycle()
        {
            this.ResetPosition();
            this.PunchScale1Rewind();

            var info = this.Guide.GetInfo(m_fontType);

            this.StopDespawn();
            this.StopFadeOut();
            this.FadeOut(info.FadeOutDelayTime, info.FadeOutDuration);
            this.StartDespawn(info.FadeOutDuration + info.FadeOutDelayTime);
        }

        public void SetPosition(Vector3 offset)
		{
			if (this.Rect != null)
				this.Rect.transform.localPosition = offset;
		}

		public void ResetPosition()
		{
			if (this.Rect != null)
				this.Rect.transform.localPosition = Vector3.zero;
		}

		#region Alpha

		public void FadeOut(float delayTime, float duration)
		{
			if (this.ContentText != null)
			{
				// Alpha goes back to 1 before each fade so a recycled text starts fully visible.
				this.ContentText.SetAlpha(1f);
				this.ContentText.FadeOut(delayTime, duration);
			}
			if (this.NumberText != null)
			{
				this.NumberText.SetAlpha(1f);
				this.NumberText.FadeOut(delayTime, duration);
			}
		}

		public void StopFadeOut()
		{
			if (this.ContentText != null)
			{
				this.ContentText.StopFadeOut();
			}
			if (this.NumberText != null)
			{
				this.NumberText.StopFadeOut();
			}
		}

		#endregion Alpha

		#region Content

		public void SetText(string content)
		{
			// Only one part shows at a time, and its background is resized after the new text is
			// set.
			this.SetActiveContent(true);
			this.SetActiveNumber(false);

			this.SetContentText(content);
			this.ResizeContentBackground();
		}

		#endregion Content

		#region Number

		public void SetNumber(int number)
		{
			this.SetActiveContent(false);
			this.SetActiveNumber(true);

            // The value is stored so that AddNumber can build on it. For example, SetNumber(120)
            // then AddNumber(30) shows 150.
            m_number = number;

            this.SetNumberText(m_number.ToString());
			this.ResizeNumberBackground();
		}

		public void AddNumber(int number)
		{
			this.SetNumber(m_number + number);
		}

		#endregion Number

		#region AutoDespawn

		// 지정된 시간 이후에 사라짐
		private void StartDespawn(float duration)
		{
			if (this.AutoDespawn != null)
			{
				// A zero duration starts no despawn timer at all.
				if (!Mathf.Approximately(0f, duration))
				{
					this.AutoDespawn.Duration = duration;
					this.AutoDespawn.StartDespawnWithDuration();
				}
			}
		}

		public void StopDespawn()
		{
			if (this.AutoDespawn != null)
			{
				this.AutoDespawn.StopDespawn();
			}
		}

		#endregion AutoDespawn

		#region Active

		private void SetActiveContent(bool value)
		{
			if (this.ContentText != null)
			{
				this.ContentText.SetActive(value);
			}
			if (this.ContentBackground != null)
			{
				this.ContentBackground.SetActive(value);
			}
		}

		private void SetActiveNumber(bool value)
		{
			if (this.NumberText != null)
			{
				this.NumberText.SetActive(value);
			}
			if (this.NumberBackground != null)
			{
				this.NumberBackground.SetActive(value);
			}
		}

		#endregion Active

		#region SetText

		private void SetContentText(string content)
		{
			if (this.ContentText != null)
			{
				// The text is cleared first, so nothing from the previous use shows before the new
				// text is applied.
				this.ContentText.ResetText();
				this.ContentText.SetTextNextFixedDelta(content);
			}
		}

		private void SetNumberText(string content)
		{
			if (this.NumberText != null)
			{
				this.NumberText.ResetText();
				this.NumberText.SetTextNextFixedDelta(content);
			}
		}

		#endregion SetText

		#region Resize Background

		private void ResizeContentBackground()
		{
			if (this.ContentBackground != null)
			{
				this.ContentBackground.ResizeBackground();
			}
		}

		private void ResizeNumberBackground()
		{
			if (this.NumberBackground != null)
			{
				this.NumberBackground.ResizeBackground();
			}
		}

		#endregion Resize Background

		#region Font Type

		public void SetFontType(FontTypes fontType)
		{
			m_fontType = fontType;
			this.ApplyFontType();
		}

		public void ApplyFontType()
		{
            if (this.Guide != null)
            {
                var info = this.Guide.GetInfo(m_fontType);
                if (info != null)
                {
                    // Example: RandomArea (20, 10) with Offset (0, 50) places the text anywhere
                    // from (-20, 40) to (20, 60). A zero area uses Offset exactly. The Vector2
                    // becomes a Vector3 with z 0.
                    if (!info.RandomArea.IsZero())
                    {
                        float randomX = Random.Range(-info.RandomArea.x, info.RandomArea.x);
                        float randomY = Random.Range(-info.RandomArea.y, info.RandomArea.y);
                        var   offset  = info.Offset + new Vector2(randomX, randomY);
                        this.SetPosition(offset);
                    }
                    else
                    {
                        this.SetPosition(info.Offset);
                    }

                    // Either the size comes from the localized font setting or the fixed FontSize
                    // is applied to both texts.
                    if (info.UseLocalizeFontSize)
                    {
                        this.RefreshFontSize();
                    }
                    else
                    {
                        this.SetFontSize(info.FontSize);
                    }

                    this.SetFontColor(info.FontColor);
                    this.SetVelocity(info.Velocity);

                    // The move delay, fade, critical icon and despawn timer all start from this
                    // call. Here the despawn waits FadeOutDuration alone.
                    this.StartWaitMove(info.MoveWaitTime);
                    this.FadeOut(info.FadeOutDelayTime, info.FadeOutDuration);
                    this.SetCriticalIcon(info.FadeOutDuration);

                    this.StartDespawn(info.FadeOutDuration);
                }
            }
		}

		private void RefreshFontSize()
		{
            if (this.ContentText != null)
            {
                this.ContentText.RefreshFontSize();
            }
            if (this.NumberText != null)
            {
                this.NumberText.RefreshFontSize();
            }
        }

		private void SetFontSize(int fontSize)
		{
			if (this.ContentText != null)
			{
				this.ContentText.SetFontSize(fontSize);
			}
			if (this.NumberText != null)
			{
				this.NumberText.SetFontSize(fontSize);
			}
		}

		private void SetFontColor(Color color)
		{
			if (this.ContentText != null)
			{
				this.ContentText.SetColor(color);
			}
			if (this.NumberText != null)
			{
				this.NumberText.SetColor(color);
			}
		}

		private void SetVelocity(Vector2 velocity)
		{
			m_velocity = velocity;
		}

        /// <summary>
        /// Punches Rect instead of this object, and does nothing without Rect.
        /// </summary>
        public override void PunchScale1Rewind()
        {
            if (this.Rect != null)
            {
                base.PunchScale1RewindWithCustomTarget(this.Rect);
            }
        }

		private void StartWaitMove(float waitTime)
		{
			if (!Mathf.Approximately(0f, waitTime))
			{
				m_isMovable = false;

                // Until the timer fires, Move returns early, so the text holds its offset during
                // the wait.
                this.CoroutineNextTimer(waitTime, () => { m_isMovable = true; });
			}
			else
			{
				m_isMovable = true;
			}
		}

		private void SetCriticalIcon(float fadeDuration)
		{
			if (this.CriticalIcon != null)
			{
				// Only CriticalDamage shows the icon, which fades over the same duration as the
				// text.
				bool isCritical = m_fontType == FontTypes.CriticalDamage;
				this.CriticalIcon.SetActive(isCritical);
				if (isCritical)
				{
					this.CriticalIcon.SetAlpha(1f);
					this.CriticalIcon.FadeOut(fadeDuration);
				}
			}
		}

		#endregion Font Type

		#region Extension

		public void ResetFollowObject(Transform target)
		{
			if (this.FollowObject != null)
			{
				// Ends this text at once only when it follows the given target; texts following
				// anything else ignore the call.
				if (this.FollowObject.m_followingPoint == target)
				{
                    this.AutoDespawn.ForceDespawn();
                }
            }
		}

		#endregion Extension
	}
}
