/*
 * Drives a pooled two-layer slider bar: sliderProgress is the front layer, and sliderProgressBack
 * trails it so a change is drawn as a moving gap. Increase moves the back layer to the target at
 * once and animates the front one up; the Decrease methods do the reverse, snapping the front and
 * draining the back. Each animation keeps its coroutine handle, and Increase and the Decrease
 * methods stop the running bar and flicker coroutines first, so only one of each runs. A brief
 * FrontFill flicker marks the level being left or reached. Optional fades, despawn and a counting
 * value text follow the serialized flags, which can also block changes so the bar jumps straight
 * to its target.
 */
using System.Collections;
using System.Text;
using Lean.Pool;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	public class UIProgressBar : XBehaviour, IPoolable
	{
		public SID OwnerSID;

		/// <summary>
		/// Back layer: jumps to the target on Increase and animates down on a decrease, so it lags
		/// behind the front layer when shrinking.
		/// </summary>
		public Slider sliderProgressBack;
		/// <summary>
		/// Front layer: its value is what FillAmount reports and what the max-value flicker
		/// watches.
		/// </summary>
		public Slider sliderProgress;
		public UCBaseImage FrontFill;
		public UCBaseText DescText;
		public UCBaseImage DescImage;

		public UCBaseImage ValueImage;
		public UCBaseText ValueTextPro;
		public UCBaseText SlashTextPro;
		public UCBaseText MaxValueTextPro; // (Optional)
		public UCBaseText LevelTextPro;

		public UICanvasGroupFader canvasGroupFader;
		public Animator animator;
		/// <summary>
		/// Invoked from OnDespawn, when the pool takes the bar back.
		/// </summary>
		public UnityAction DespawnEvent;

		[SerializeField]
		protected bool m_useDescText;

		[SerializeField]
		protected bool m_useValueText;

		[SerializeField]
		protected bool m_useLevelText;

		[SerializeField]
		protected bool m_useFadeIn;

		[SerializeField]
		protected bool m_useFadeOut;

		[SerializeField]
		protected bool m_useFadeOutDespawn;

		/// <summary>
		/// Read only by the timed increase coroutine: when it ends at full with this set, the bar
		/// despawns.
		/// </summary>
		[SerializeField]
		protected bool m_useIncreseDespawn;

		[SerializeField]
		protected bool m_useFlickerWhenValueMax;

		/// <summary>
		/// With one of these three flags set, the matching increase or decrease sets the target
		/// directly and runs its callback where it has one, with no animation; m_blockDespawn makes
		/// Despawn log an error and return.
		/// </summary>
		[SerializeField]
		protected bool m_blockIncrese;

		[SerializeField]
		protected bool m_blockDecrese;

		[SerializeField]
		protected bool m_blockDespawn;

		public bool IsDisable;
		/// <summary>
		/// The number the value-text coroutines count from and toward; only they write it, so it
		/// starts at 0 on a new instance.
		/// </summary>
		protected float m_currentValue = 0;
		protected float m_maxValue = 0;
		protected Coroutine m_coroutineProgressBar = null;
		protected Coroutine m_coroutineValueText = null;
		protected Coroutine m_coroutineFlickerFrontFill = null;
		protected Coroutine m_coroutineFlickerFrontFillWhenValueMax = null;
		protected Coroutine m_coroutineFadeOut = null;
		protected Coroutine m_coroutineFadeIn = null;
		/// <summary>
		/// One yield instruction reused by every per-frame wait in the coroutines below.
		/// </summary>
		protected WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();
		protected StringBuilder m_stringBuilder = new StringBuilder();

		/// <summary>
		/// Reads the front layer, so it gives the target right after a decrease but the animated
		/// value during an increase.
		/// </summary>
		public float FillAmount { get { return sliderProgress.value; } }

		/// <summary>
		/// Write-only; switching off clears the value, slash and max texts, and setting the current
		/// value again does nothing.
		/// </summary>
		public bool UseValueText
		{
			set
			{
				if (m_useValueText == value)
				{
					return;
				}

				m_useValueText = value;

				if (value == false)
				{
					ResetValueText();
				}
			}
		}

		/// <summary>
		/// Called by the pool on spawn, so a reused bar starts without the flicker overlay.
		/// </summary>
		public void OnSpawn()
		{
			DeactivateFrontFill();
		}

		public void OnDespawn()
		{
			if (null != DespawnEvent)
			{
				DespawnEvent.Invoke();
			}
		}

		/// <summary>
		/// Despawn 한다. 게임 오브젝트는 숨김 처리.
		/// </summary>
		public void Despawn()
		{
			if (m_blockDespawn)
			{
				Log.Error("Failed to Despawn UIProgressBar. blcok despawn. {0}", this.GetHierarchyPath());
				return;
			}

			// Only the bar and value-text handles are cleared here; a fade still running on the
			// fader is killed before the object is handed to ResourceManager.Despawn with no
			// delay.
			m_coroutineProgressBar = null;
			m_coroutineValueText = null;

			if (canvasGroupFader != null)
			{
				canvasGroupFader.KillFade();
			}

			ResourceManager.Despawn(gameObject, 0f);
		}

		public void Disable()
		{
			// Stops every coroutine on this component, flickers included, and hides the bar
			// through alpha 0 rather than deactivating it; IsDisable records this.
			StopAllCoroutines();
			m_coroutineProgressBar = null;
			m_coroutineValueText = null;

			IsDisable = true;
			SetAlpha(0);
		}

		public void SetMaxValue(int newMax)
		{
			m_maxValue = newMax;
		}

		public virtual void SetFillAmount(float fillAmount)
		{
			// Every value written to a slider passes through CalculateFillAmount first.
			fillAmount = CalculateFillAmount(fillAmount);

			// The back layer is snapped only when no bar animation runs, so calling this during a
			// decrease leaves the back layer draining; after StopAllProgressCoroutines the handle
			// is null and both layers jump.
			if (m_coroutineProgressBar == null && sliderProgressBack != null)
			{
				sliderProgressBack.value = fillAmount;
			}

			if (sliderProgress != null)
			{
				sliderProgress.value = fillAmount;
			}
		}

		protected virtual float CalculateFillAmount(float fillAmount)
		{
			// Identity here; subclasses override it to remap each fill value before it reaches a
			// slider.
			return fillAmount;
		}

		public void SetFillColor(Color color)
		{
			if (sliderProgress != null)
			{
				sliderProgress.fillRect.GetComponent<Image>().color = color;
			}
		}

		public void SetUseIncreseDespawn(bool value)
		{
			m_useIncreseDespawn = value;
		}

		#region

		public void SetValueImageSprite(Sprite sprite)
		{
			if (ValueImage != null)
			{
				ValueImage.SetSprite(sprite);
			}
		}

		public void ShowValueImage()
		{
			if (ValueImage != null)
			{
				ValueImage.SetEnabled(true);
			}
		}

		public void HideValueImage()
		{
			if (ValueImage != null)
			{
				ValueImage.SetEnabled(false);
			}
		}

		public void ResetValueText()
		{
			if (ValueTextPro != null)
			{
				ValueTextPro.ResetText();
			}

			if (SlashTextPro != null)
			{
				SlashTextPro.ResetText();
			}

			if (MaxValueTextPro != null)
			{
				MaxValueTextPro.ResetText();
			}
		}

		public void SetValueText(string value)
		{
			if (ValueTextPro != null)
			{
				if (m_useValueText)
				{
					ValueTextPro.SetText(value);
				}
				else
				{
					ValueTextPro.ResetText();
				}
			}
		}

		public void SetValueText(int current, int max)
		{
			if (ValueTextPro != null)
			{
				if (m_useValueText)
				{
					// With a separate MaxValueTextPro both numbers are shown; without it only
					// current is written and max is dropped.
					if (MaxValueTextPro != null)
					{
						ValueTextPro.SetText(current.ToString());
						MaxValueTextPro.SetText(max.ToString());
					}
					else
					{
						m_stringBuilder.Clear();
						m_stringBuilder.Append(current.ToString());
						ValueTextPro.SetText(m_stringBuilder.ToString());
					}
				}
				else
				{
					ValueTextPro.ResetText();
				}
			}
		}

		public void SetTextEnabled(bool enabled)
		{
			// Unlike UseValueText, this keeps the text but enables or disables the text component
			// itself, and it also sets the flag that SetValueText checks.
			m_useValueText = enabled;
			if (ValueTextPro != null)
			{
				ValueTextPro.enabled = m_useValueText;
			}
		}

		/// <summary>
		/// Progress Value Text 숫자 내리기
		/// </summary>
		public virtual void DecreaseText(float targetValue)
		{
			if (m_useValueText == false)
			{
				return;
			}

			// Replaces any count already running and starts from m_currentValue; it also counts up
			// when targetValue is above m_currentValue.
			StopCoroutineProgressValue();
			m_coroutineValueText = StartCoroutine(ProcessUpdateProgressValue(targetValue));
		}

		protected virtual IEnumerator ProcessUpdateProgressValue(float targetValue)
		{
			float updateValue = Mathf.Abs(m_currentValue - targetValue);

			// The step is fixed at the start as a tenth of the gap rounded up, or 1 for gaps under
			// 10, so most counts take about ten frames. E.g. 95 to 20: gap 75, step 8, giving 87,
			// 79, ... 23; the remaining gap of 3 is not above 8, so the value snaps to 20.
			int changedValue = Mathf.CeilToInt(Mathf.Abs(m_currentValue - targetValue) / 10f);

			if (updateValue < 10)
			{
				changedValue = 1;
			}

			while (updateValue > changedValue)
			{
				if (m_currentValue > targetValue)
				{
					m_currentValue -= changedValue;
				}
				else
				{
					m_currentValue += changedValue;
				}
				SetValueText(ValueTypeEx.ToPriceString(m_currentValue));
				yield return _waitFrame;
				updateValue = Mathf.Abs(m_currentValue - targetValue);
			}

			// The final snap lands exactly on the target whatever the fixed step left over.
			m_currentValue = targetValue;
			SetValueText(ValueTypeEx.ToPriceString(m_currentValue));
			m_coroutineValueText = null;
		}

		/// <summary>
		/// Progress Value Text 초(s) 내리기
		/// </summary>
		public virtual void DecreaseTimeText(float targetValue)
		{
			if (m_useValueText == false)
			{
				return;
			}

			// Replaces any running count and moves m_currentValue toward the target in seconds.
			StopCoroutineProgressValue();
			m_coroutineValueText = StartCoroutine(ProcessUpdateProgressTimeValue(targetValue));
		}

		protected virtual IEnumerator ProcessUpdateProgressTimeValue(float targetValue)
		{
			float updateValue = Mathf.Abs(m_currentValue - targetValue);
			// The per-frame step is the frame time captured once at the start; e.g. from 3 to 0 at
			// 0.016 s steps takes about 188 frames.
			float changedValue = Time.deltaTime;

			while (updateValue > changedValue)
			{
				if (m_currentValue > targetValue)
				{
					m_currentValue -= changedValue;
				}
				else
				{
					m_currentValue += changedValue;
				}

				// Above one second, whole seconds rounded up are shown with a small s; at or below
				// one, one decimal place, e.g. 2.3 shows 3 and 0.46 shows 0.5.
				if (m_currentValue > 1f)
				{
					SetValueText(string.Format("{0}<size=15>s</size>", Mathf.CeilToInt(m_currentValue)));
				}
				else
				{
					SetValueText(string.Format("{0:0.0}<size=15>s</size>", m_currentValue));
				}

				yield return _waitFrame;
				updateValue = Mathf.Abs(m_currentValue - targetValue);
			}

			m_currentValue = targetValue;

			// Ending at zero passes null instead of a number; other targets are written as plain
			// numbers without the s suffix.
			if (Mathf.Approximately(m_currentValue, 0f))
			{
				SetValueText(null);
			}
			else
			{
				SetValueText(m_currentValue.ToString());
			}

			m_coroutineValueText = null;
		}
		#endregion

		#region Level Text

		public void SetLevelText(string levelText)
		{
			if (m_useLevelText == false)
			{
				return;
			}

			if (LevelTextPro != null)
			{
				LevelTextPro.SetText(levelText);
			}
		}
		#endregion

		#region Desc Text
		public void SetDescText(string Desc)
		{
			if (DescText != null)
			{
				if (m_useDescText)
				{
					DescText.SetText(Desc);
				}
				else
				{
					DescText.ResetText();
				}
			}
		}

		public void SetDescImageSprite(Sprite sprite)
		{
			if (DescImage != null)
			{
				DescImage.SetSprite(sprite);
			}
		}

		public void ShowDescImage()
		{
			if (DescImage != null)
			{
				DescImage.SetEnabled(true);
			}
		}

		public void HideDescImage()
		{
			if (DescImage != null)
			{
				DescImage.SetEnabled(false);
			}
		}

		public void PunchScale1DescText()
		{
			if (DescText != null)
			{
				DescText.PunchScale1Rewind();
			}
		}

		public void PunchScale2DescText()
		{
			if (DescText != null)
			{
				DescText.PunchScale2Rewind();
			}
		}

		public void FadeOutDescText(float duration)
		{
			if (DescText != null)
			{
				DescText.SetAlpha(1f);
				DescText.FadeOut(duration);
			}
		}

		public void RefreshDescText()
		{
			if (DescText != null)
			{
				if (m_useDescText)
				{
					DescText.RefreshText();
				}
				else
				{
					DescText.ResetText();
				}
			}
		}
		#endregion

		#region Increse
		/// <summary>
		/// 프로그레스바 증가
		/// </summary>
		public virtual void Increase(float prevFillAmount, float targetFillAmount)
		{
			if (m_blockIncrese)
			{
				// A blocked increase goes through SetFillAmount, with no flicker and no
				// front-layer animation.
				SetFillAmount(targetFillAmount);
				return;
			}

			if (sliderProgressBack != null)
			{
				// The back layer jumps to the target first, so the gap between it and the rising
				// front layer shows the gain.
				sliderProgressBack.value = CalculateFillAmount(targetFillAmount);
			}

			StopCoroutineProgressBar();
			StopCoroutineFlickerFrontFill();
			StopCoroutineFlickerFrontFillWhenValueMax();

			// Unity cannot start coroutines on an inactive object, so here the front layer stays
			// where it was and only the back layer has moved.
			if (ActiveSelf == false || ActiveInHierarchy == false)
			{
				return;
			}

			if (sliderProgress != null)
			{
				m_coroutineProgressBar = StartCoroutine(ProcessIncreaseProgressBar(targetFillAmount));
			}
			
			// The flicker shows FrontFill at the level the bar rose from.
			StartFlickerFrontFill(prevFillAmount);
		}

		/// <summary>
		/// 프로그레스바 지정한 시간내에 다 차오르게 하기
		/// </summary>
		public void IncreseProgressBar(float targetFillAmount, float duration, UnityAction OnIncrese)
		{
			if (m_blockIncrese)
			{
				SetFillAmount(targetFillAmount);

				// Even when blocked, the callback still runs at once.
				if (null != OnIncrese)
				{
					OnIncrese();
				}
				return;
			}

			if (this.sliderProgress == null)
			{
				// Unlike Increase, this leaves the back layer and the flicker alone, animating
				// only the front layer and restarting any bar animation.
				return;
			}
			StopCoroutineProgressBar();
			this.m_coroutineProgressBar = StartCoroutine(ProcessIncreaseProgressBar(targetFillAmount, duration, OnIncrese));
		}

		protected virtual IEnumerator ProcessIncreaseProgressBar(float fillAmount, float duration, UnityAction OnIncrese)
		{
			float elapsedTime = 0f;
			float prevValue = sliderProgress.value;
			float difference = fillAmount - prevValue;

			float time = 0;
			float abilityTime = 0;

			WaitForFixedUpdate wait = new WaitForFixedUpdate();
			// The front value is prevValue plus difference times elapsed/duration, taken in fixed
			// steps; e.g. 0.2 to 0.8 over 1 s at a 0.02 s step reaches 0.5 after 25 steps. A
			// duration of 0 or less skips the loop, so nothing divides by it.
			while (duration > elapsedTime)
			{
				yield return wait;
				elapsedTime += Time.fixedDeltaTime;
				time = (duration - elapsedTime) / duration;
				abilityTime = difference * (1f - time);
				sliderProgress.value = CalculateFillAmount(prevValue + abilityTime);
			}

			// The last step can pass the target by up to one fixed step, so the value is snapped.
			sliderProgress.value = CalculateFillAmount(fillAmount);

			if (null != OnIncrese)
			{
				OnIncrese();
			}

			// Ending full despawns only with m_useIncreseDespawn; ending below full fades out only
			// with m_useFadeOut.
			if (Mathf.Approximately(1f, fillAmount))
			{
				if (m_useIncreseDespawn)
				{
					Despawn();
				}
			}
			else
			{
				if (m_useFadeOut)
				{
					this.FadeOut();
				}
			}

			// The handle is cleared before the max-flicker check, which starts a loop only if the
			// front layer is at 1.
			this.m_coroutineProgressBar = null;
			FlickerFrontFillWhenMax();
		}

		protected virtual IEnumerator ProcessIncreaseProgressBar(float fillAmount)
		{
			float progressValue = sliderProgress.value;

			// The front layer rises at half a unit per second, e.g. 0.2 to 0.8 in about 1.2 s; a
			// target at or below the current value skips the loop, and the front layer snaps down.
			while (sliderProgress.value < fillAmount)
			{
				yield return _waitFrame;

				progressValue += (Time.deltaTime * 0.5f);
				sliderProgress.value = CalculateFillAmount(progressValue);
			}

			sliderProgress.value = CalculateFillAmount(fillAmount);

			m_coroutineProgressBar = null;

			FlickerFrontFillWhenMax();
		}
		#endregion Increse

		#region Decrease

		/// <summary>
		/// 프로그레스바 감소
		/// </summary>
		public void DecreaseProgressBar(float targetFillAmount)
		{
			// Half a duration unit on the fixed-step counter used by ProcessDecreaseProgressBar,
			// with no callback.
			DecreaseProgressBar(targetFillAmount, 0.5f, null);
		}

		/// <summary>
		/// 프로그레스바 지정한 시간내에 감소
		/// </summary>
		public void DecreaseProgressBar(float targetFillAmount, float duration, UnityAction OnDecrease)
		{
			if (m_blockDecrese)
			{
				SetFillAmount(targetFillAmount);
				if (null != OnDecrease)
				{
					OnDecrease();
				}
				return;
			}

			if (sliderProgress != null)
			{
				// The front layer drops to the target at once; the back layer is what animates
				// down afterwards.
				sliderProgress.value = CalculateFillAmount(targetFillAmount);
			}

			// Alpha is forced to 1 so a faded or disabled bar shows the drop.
			SetAlpha(1f);
			StopCoroutineProgressBar();
			StopCoroutineFlickerFrontFill();
			StopCoroutineFlickerFrontFillWhenValueMax();

			// On an inactive object nothing is animated and OnDecrease is not called, though the
			// front layer has already moved.
			if (ActiveSelf == false || ActiveInHierarchy == false)
			{
				return;
			}

			if (sliderProgressBack != null)
			{
				m_coroutineProgressBar = StartCoroutine(ProcessDecreaseProgressBar(targetFillAmount, duration, OnDecrease));
			}
			
			// Here the flicker marks the new, lower level.
			StartFlickerFrontFill(targetFillAmount);
		}

		/// <summary>
		/// 프로그레스바 지정한 시간내에 감소
		/// </summary>
		public void DecreaseProgressBarDelta(float targetFillAmount, float duration, UnityAction OnDecrease)
		{
			if (m_blockDecrese)
			{
				SetFillAmount(targetFillAmount);
				if (null != OnDecrease)
				{
					OnDecrease();
				}
				return;
			}

			if (sliderProgress != null)
			{
				sliderProgress.value = CalculateFillAmount(targetFillAmount);
			}

			SetAlpha(1f);
			StopCoroutineProgressBar();
			StopCoroutineFlickerFrontFill();
			StopCoroutineFlickerFrontFillWhenValueMax();

			if (ActiveSelf == false || ActiveInHierarchy == false)
			{
				return;
			}

			if (sliderProgressBack != null)
			{
				// Differs from DecreaseProgressBar only in this coroutine, which counts elapsed
				// fixed-step time.
				m_coroutineProgressBar = StartCoroutine(ProcessDecreaseProgressBarDelta(targetFillAmount, duration, OnDecrease));
			}
			
			StartFlickerFrontFill(targetFillAmount);
		}

		protected virtual IEnumerator ProcessDecreaseProgressBar(float fillAmount, float duration, UnityAction OnDecrease)
		{
			float value = 0;
			float prevValue = sliderProgressBack.value;
			float difference = prevValue - fillAmount;

			float time = 0;
			float abilityTime = 0;

			WaitForFixedUpdate wait = new WaitForFixedUpdate();

			while (duration > value)
			{
				yield return wait;
				// The counter grows by a fixed 0.05 per physics step, not by elapsed time, so
				// duration counts steps of 0.05: a duration of 0.5 gives 10 steps, 0.2 s at a 0.02
				// s fixed step.
				value += 0.05f;
				time = (duration - value) / duration;
				abilityTime = difference * (1f - time);
				// The back value is prevValue minus difference times value/duration.
				sliderProgressBack.value = CalculateFillAmount(prevValue - abilityTime);
			}
			sliderProgressBack.value = CalculateFillAmount(fillAmount);

			if (null != OnDecrease)
			{
				OnDecrease();
			}

			// Reaching zero calls Despawn whatever m_useFadeOut says; Despawn itself refuses while
			// m_blockDespawn is set.
			if (Mathf.Approximately(0f, fillAmount))
			{
				Despawn();
			}
			else
			{
				if (m_useFadeOut)
				{
					this.FadeOut();
				}
			}

			m_coroutineProgressBar = null;
		}

		protected virtual IEnumerator ProcessDecreaseProgressBarDelta(float fillAmount, float duration, UnityAction OnDecrease)
		{
			float value = 0;
			float prevValue = sliderProgressBack.value;
			float difference = prevValue - fillAmount;

			float time = 0;
			float abilityTime = 0;

			WaitForFixedUpdate wait = new WaitForFixedUpdate();

			while (duration > value)
			{
				yield return wait;
				// Counting Time.fixedDeltaTime makes the drain last about duration seconds; e.g. 5
				// s at a 0.02 s step is 250 steps.
				value += Time.fixedDeltaTime;
				time = (duration - value) / duration;
				abilityTime = difference * (1f - time);
				sliderProgressBack.value = CalculateFillAmount(prevValue - abilityTime);
			}
			sliderProgressBack.value = CalculateFillAmount(fillAmount);

			if (null != OnDecrease)
			{
				OnDecrease();
			}

			if (Mathf.Approximately(0f, fillAmount))
			{
				Despawn();
			}
			else
			{
				if (m_useFadeOut)
				{
					this.FadeOut();
				}
			}

			m_coroutineProgressBar = null;
		}
		#endregion Decrease

		#region Coroutine

		public void StopAllProgressCoroutines()
		{
			// Stops the bar, flicker and value-text coroutines but leaves the max-value flicker
			// running.
			StopCoroutineProgressBar();
			StopCoroutineFlickerFrontFill();
			StopCoroutineProgressValue();
		}

		private void StopCoroutineProgressBar()
		{
			if (null != m_coroutineProgressBar)
			{
				StopCoroutine(m_coroutineProgressBar);
				m_coroutineProgressBar = null;
			}
		}

		private void StopCoroutineProgressValue()
		{
			if (null != m_coroutineValueText)
			{
				StopCoroutine(m_coroutineValueText);
				m_coroutineValueText = null;
			}
		}
		#endregion Coroutine

		#region Effect

		public void SetAlpha(float alpha)
		{
			if (null != canvasGroupFader)
			{
				canvasGroupFader.SetAlpha(alpha);
			}
		}

		public void FadeOut()
		{
			if (null != canvasGroupFader)
			{
				if (m_useFadeOutDespawn)
				{
					// The fader gets the 0.5 s duration and 3 s delay constants; with
					// m_useFadeOutDespawn it is passed Despawn as the callback.
					canvasGroupFader.FadeOut(kFadeOutDuration, kFadeOutDelayTime, Despawn);
				}
				else
				{
					canvasGroupFader.FadeOut(kFadeOutDuration, kFadeOutDelayTime, null);
				}
			}
		}

		public void FadeIn()
		{
			if (canvasGroupFader != null)
			{
				// Fading in is opt-in; without m_useFadeIn the call does nothing.
				if (m_useFadeIn)
				{
					canvasGroupFader.FadeIn(kFadeInDuration, null);
				}
			}
		}

		public void ActivateFrontFill()
		{
			if (FrontFill != null)
			{
				FrontFill.SetActive(true);
			}
		}

		public void DeactivateFrontFill()
		{
			if (FrontFill != null)
			{
				FrontFill.SetActive(false);
			}
		}

		public void SetFrontFillAmount(float fillAmount)
		{
			if (FrontFill != null)
			{
				FrontFill.SetFillAmount(fillAmount);
			}
		}

		public void FlickerFrontFillWhenMax()
		{
			if (m_useFlickerWhenValueMax == false)
			{
				return;
			}

			// Starts only when enabled and the front layer is at 1; an earlier loop is stopped
			// first, so one loop runs.
			if (Mathf.Approximately(FillAmount, 1f) == false)
			{
				return;
			}

			StopCoroutineFlickerFrontFillWhenValueMax();
			StartCoroutineFlickerFrontFillWhenValueMax();
		}

		private void StartFlickerFrontFill(float front_fill_amount)
		{
			// Does not stop a running flicker itself; Increase and the Decrease methods stop it
			// before calling this.
			m_coroutineFlickerFrontFill = StartCoroutine(ProcessFlickerFrontFill(front_fill_amount));
		}

		private void StopCoroutineFlickerFrontFill()
		{
			if (null != m_coroutineFlickerFrontFill)
			{
				StopCoroutine(m_coroutineFlickerFrontFill);
				m_coroutineFlickerFrontFill = null;
			}
		}

		protected virtual IEnumerator ProcessFlickerFrontFill(float value)
		{
			// Shows FrontFill at the given level for one flicker interval, then hides it and
			// clears its handle.
			ActivateFrontFill();
			SetFrontFillAmount(value);
			yield return new WaitForSeconds(kFrontFillFlickerDuration);
			DeactivateFrontFill();
			m_coroutineFlickerFrontFill = null;
		}

		private void StartCoroutineFlickerFrontFillWhenValueMax()
		{
			m_coroutineFlickerFrontFillWhenValueMax = StartCoroutine(ProcessFlickerFrontFillWhenValueMax());
		}

		private void StopCoroutineFlickerFrontFillWhenValueMax()
		{
			if (null != m_coroutineFlickerFrontFillWhenValueMax)
			{
				StopCoroutine(m_coroutineFlickerFrontFillWhenValueMax);
				m_coroutineFlickerFrontFillWhenValueMax = null;
			}
		}

		protected virtual IEnumerator ProcessFlickerFrontFillWhenValueMax()
		{
			// Blinks FrontFill on and off every 0.03 s while the front layer is at 1; a drop below
			// 1 ends the loop at the next check, and Increase or the Decrease methods stop it
			// outright.
			while (Mathf.Approximately(FillAmount, 1f))
			{
				ActivateFrontFill();
				yield return new WaitForSeconds(kFrontFillFlickerDuration);
				DeactivateFrontFill();
				yield return new WaitForSeconds(kFrontFillFlickerRestTime);
			}
			m_coroutineFlickerFrontFillWhenValueMax = null;
		}
		#endregion Effect

		/// <summary>
		/// Times in seconds used by the flicker and fade code.
		/// </summary>
		private const float kFrontFillFlickerDuration = 0.03f;
		private const float kFrontFillFlickerRestTime = 0.03f;
		private const float kFadeOutDelayTime = 3f;
		private const float kFadeOutDuration = 0.5f;
		private const float kFadeInDuration = 0.5f;
	}
}
