/*
 * Plays this component's animation and sound when the global CORE_SHOWCASE_OPERATE event is raised
 * with a CoreTypes value equal to its own CoreType. On a match, the Animator's "Play" state starts
 * and a one-shot clip is played. The handler is added and removed through the paired XBehaviour
 * register and unregister overrides, so it receives events only between those two calls.
 */
using ObmeRix.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix
{
	public class CoreTransition : XBehaviour
	{
		public CoreTypes CoreType;
		public Image Image;
		public Animator Animator;
		public string SFXName;


		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();

			GlobalEvent<CoreTypes>.Register(GlobalEventType.CORE_SHOWCASE_OPERATE, OnCoreShowcaseOperated);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();

			GlobalEvent<CoreTypes>.Unregister(GlobalEventType.CORE_SHOWCASE_OPERATE, OnCoreShowcaseOperated);
		}

		private void OnCoreShowcaseOperated(CoreTypes coreType)
		{
			if (CoreType == coreType)
			{
				PlayAnimation();
				PlaySFX();
			}
		}

		private void PlayAnimation()
		{
			if (Animator != null)
			{
				Animator.Play("Play");
			}
		}

		private void PlaySFX()
		{
			// A null or empty SFXName, or a name for which ResourceManager.LoadClip gives null,
			// plays no sound, while the animation still runs.
			if (string.IsNullOrEmpty(SFXName))
			{
				return;
			}

			AudioClip audioClip = ResourceManager.LoadClip(SFXName);
			if (audioClip == null)
			{
				return;
			}

			AudioManager.PlaySFXOneShot(audioClip);
		}
	}
}
