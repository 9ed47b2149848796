/*
 * Singleton that drives XInput rumble on gamepad one from a table of vibration presets. A request
 * by type runs only when vibration is on in settings and the current device is the XBox pad. It
 * applies the first matching preset's strength and starts a coroutine that resets rumble after the
 * preset's duration. While IsVibrate is set, a request must first win CheckPriority. Disabling,
 * releasing or pausing the app stops the rumble.
 */
using System.Collections;
using UnityEngine;
using XInputDotNetPure;

namespace ObmeRix
{
	public class JoystickVibrate : XBehaviour
	{
		#region private Function
		public static JoystickVibrate Instance;

		public XVibrate[]	Vibrations;
		public bool			IsVibrate;

		private Coroutine	m_coroutine;
		/// <summary>
		/// Index of the preset last started; CheckPriority compares new requests against it.
		/// </summary>
		private int			m_currentIndex;

		protected override void OnInit()
		{
			base.OnInit();
			Instance = this;
		}

		protected override void OnDisabled()
		{
			base.OnDisabled();
			SetVibration(0f);
		}

		protected override void OnRelease()
		{
			base.OnRelease();
			SetVibration(0f);
		}

		private void OnApplicationPause(bool pause)
		{
			if(pause)
			{
				ResetVibration();
			}
		}
		#endregion

		public void SetVibration(VibrateTypes vibrateType)
		{
			if(!GameApp.data.setting.Vibration)
				return;
			if(GameApp.data.input.InputDevice != InputDevices.XBoxPad)
				return;
			if(IsVibrate && !CheckPriority(vibrateType))
				return;

			for(int i = 0; i < Vibrations.Length; i++)
			{
				if(Vibrations[i].Type == vibrateType)
				{
					SetVibration(Vibrations[i].Vibration);
					m_coroutine = StartCoroutine(ProcessDurationVibrate(Vibrations[i].Duration));
					m_currentIndex = i;
					return;
				}
			}
		}

		private void SetVibration(float vibration)
		{
			// Sends the same strength to both the left and right motors.
			XInputGamePad.SetVibration(PlayerGamePadIndex.One, vibration, vibration);
		}

		public void ResetVibration()
		{
			SetVibration(0f);
			// Also cancels the pending timer, so a reset from pause is not followed by a late
			// second reset.
			if(m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
				m_coroutine = null;
			}
		}

		private IEnumerator ProcessDurationVibrate(float duration)
		{
			yield return new WaitForSeconds(duration);
			ResetVibration();
		}

		private bool CheckPriority(VibrateTypes vibrateType)
		{
			// The last preset matching the type is the one compared; an unknown type is refused.
			int newIndex = -1;
			for(int i = 0; i < Vibrations.Length; i++)
			{
				if(Vibrations[i].Type == vibrateType)
				{
					newIndex = i;
				}
			}

			if(newIndex < 0)
			{
				return false;
			}

			if(m_currentIndex == newIndex)
			{
				return false;
			}

			if(m_currentIndex >= 0)
			{
				// A current preset of equal or higher priority keeps playing; a lower one is
				// marked as not vibrating and replaced.
				if(Vibrations[m_currentIndex].Priority >= Vibrations[newIndex].Priority)
				{
					return false;
				}
				else
				{
					Vibrations[m_currentIndex].IsVibrate = false;
				}
			}

			return true;
		}
	}
}
