/*
 * Shows one stack indicator, either through an animator Level parameter or an icon loaded by name,
 * plus a count text, and can hide itself after a timed duration. The timer runs only once
 * SetDuration gives a non-zero value; it waits that long, deactivates and then calls the
 * completion callback. RestartTimer is the public way to start it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI
{
	public class UIStack : XBehaviour
	{
		public StackNames StackName;
		public string StackNameString;

		public XAnimator Animator;
		public UCBaseImage StackIcon;
        public UCBaseText StackCountText;

		private SID ownerSID;
        private Character owner;

		private float duration = 0f;
        private UnityAction onCompletedCallback;
        private Coroutine coroutine = null;

		public void Activate()
		{
			SetActive(true);
		}

		public void Deactivate()
		{
			SetActive(false);
			// Zeroing duration means SetDuration must be called again before RestartTimer will
			// start another timer.
			duration = 0f;
		}

		public void Set(StackNames stackName, int stackLevel)
		{
			if (Animator != null)
			{
				// With an animator assigned, no icon sprite is loaded.
				Animator.UpdateAnimatorFloat("Level", stackLevel);
			}
			else if (StackIcon != null)
			{
				string stackNameString = ConvertString(stackName);
				Sprite sprite = ResourceManager.LoadSprite($"abnormal_state_icon_{stackNameString}");
				StackIcon.SetSprite(sprite);
			}

			if (StackCountText != null)
			{
				StackCountText.SetText(stackLevel.ToPriceSpriteStringStack(stackName));
			}
		}

		private void StartTimer()
		{
			if (duration == 0f)
			{
				return;
			}

			if (coroutine != null)
			{
				// A timer already running is kept, so only RestartTimer resets the wait.
				return;
			}

			if (false == ActiveInHierarchy)
			{
				return;
			}
			
			coroutine = StartCoroutine(ProcessTimer());
		}

		private void StopTimer()
		{
			if (null != coroutine)
			{
				StopCoroutine(coroutine);
				coroutine = null;
			}
		}

		private IEnumerator ProcessTimer()
		{
			yield return new WaitForSeconds(duration);

			Deactivate();

			if (null != onCompletedCallback)
			{
				onCompletedCallback();
			}

			coroutine = null;
		}

		public void RestartTimer()
		{
			StopTimer();
			StartTimer();
		}

		public void SetDuration(float duration)
		{
			this.duration = duration;
		}

		public void SetCompletedCallback(UnityAction action)
		{
			onCompletedCallback = action;
		}

		private string ConvertString(StackNames stackName)
		{
			string stackNameString = stackName.ToString().ToLower();
			
			// Every name containing bleeding or poisoning after lowercasing shares one icon.
			if (stackNameString.Contains("bleeding"))
			{
				return "bleeding";
			}

			if (stackNameString.Contains("poisoning"))
			{
				return "poisoning";
			}

			return stackNameString;
		}
	}
}
