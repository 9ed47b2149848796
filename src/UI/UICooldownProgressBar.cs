/*
 * Shows a cooldown through an optional slider, icon and several text fields. Every setter skips a
 * field left unassigned, so a prefab can wire only the parts it has. The completion callback is
 * only stored here, and it runs when a caller invokes CallCompletedEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	/// <summary>
	/// UICooldownProgressBar
	///
	/// 스킬 사용, 장비 착용등의 쿨다운을 표시하기 위한 프로그래스바.
	/// </summary>
	public class UICooldownProgressBar : XBehaviour
	{
		private UnityAction onCompletedCallback;

		public Slider SliderProgress;
		public UCBaseImage CooldownIconImage;

		public UCBaseText LastTimeText;
		public UCBaseText CountText;
		public UCBaseText CountAndMaxText;

		protected override void OnStart()
		{
			base.OnStart();

			// Clears the remaining-time and count texts on start and leaves the ammo text as it
			// is.
			if (LastTimeText != null)
			{
				LastTimeText.SetText(null);
			}

			if (CountText != null)
			{
				CountText.SetText(null);
			}
		}

		public void SetSprite(Sprite sprite)
		{
			if (CooldownIconImage != null)
			{
				CooldownIconImage.SetSprite(sprite);
			}
		}

		public void LoadAndSetSprite(string format, string value)
		{
			if (CooldownIconImage != null)
			{
				CooldownIconImage.LoadAndSetSprite(format, value);
			}
		}

		public void LoadAndSetSprite(string format, string[] value)
		{
			if (CooldownIconImage != null)
			{
				CooldownIconImage.LoadAndSetSprite(format, value);
			}
		}

		public void SetAmmoText(string content)
		{
			if (CountAndMaxText != null)
			{
				CountAndMaxText.SetText(content);
			}
		}

		public void ResetCountText()
		{
			if (CountText != null)
			{
				CountText.ResetText();
			}
		}

		public void SetCountText(int count)
		{
			if (CountText != null)
			{
				CountText.SetText(count.ToString());
			}
		}

		public void SetCountText(string countString)
		{
			if (CountText != null)
			{
				CountText.SetText(countString);
			}
		}

		public void SetSliderValue(float value)
		{
			if (SliderProgress != null)
			{
				// Clamps to 0..1, so 1.3 shows a full bar and -0.2 an empty one.
				SliderProgress.value = Mathf.Clamp01(value);
			}
		}

		public void SetLastTimeText(float lastTime)
		{
			if (LastTimeText != null)
			{
				// Above one second the value is rounded up to whole seconds, so 2.1 shows 3. Up to
				// 1 it shows one decimal, so 0.73 shows 0.7. A value approximately zero clears the
				// text.
				if (lastTime > 1)
				{
					LastTimeText.SetText(string.Format("{0}", Mathf.CeilToInt(lastTime)));
				}
				else if (!Mathf.Approximately(0f, lastTime))
				{
					LastTimeText.SetText(string.Format("{0:0.0}", lastTime));
				}
				else
				{
					LastTimeText.SetText(null);
				}
			}
		}

		public void ResetSliderValue()
		{
			if (SliderProgress != null)
			{
				SliderProgress.value = 0;
			}
		}

		public void ResetLastTimeText()
		{
			if (LastTimeText != null)
			{
				LastTimeText.SetText(null);
			}
		}

		public void SetCompletedEvent(UnityAction callback)
		{
			onCompletedCallback = callback;
		}

		public void CallCompletedEvent()
		{
			// The callback stays stored after it is invoked, so calling again runs it again.
			if (onCompletedCallback != null)
			{
				onCompletedCallback.Invoke();
			}
		}
	}
}
