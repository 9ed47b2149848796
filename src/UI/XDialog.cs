/*
 * Base for dialogs: OnInit registers the dialog with DialogManager and hides it. Open locks
 * character input, clears UI commands, pauses time unless IsBlockStopTimer is set, and marks
 * itself as the opened dialog. Close undoes these and runs both close callbacks, the second
 * receiving m_isSuccessed, before it clears the opened dialog and hides. Cancel closes unless
 * IsBlockInputClose is set.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI
{
	public class XDialog : XUIInputModule
	{
		public UnityAction OnCloseCallback;

		public UnityAction<bool> OnCloseCallback2;

		public virtual DialogNames DialogName
		{
			get;
		}

		protected override void OnInit()
		{
			base.OnInit();
			DialogManager.Add(this);
			SetActive(false);
		}

		public virtual void Open()
		{
			GameOption.LockCharacterInput();
			InputManager.ResetUICommand();
			StartInputBlockTimeOnOpen();
			if (!IsBlockStopTimer)
			{
				XTimeManager.Instance.Pause();
			}
			DialogManager.OpenedDialog = this;
			if (JoystickVibrate.Instance != null)
			{
				JoystickVibrate.Instance.ResetVibration();
			}
			SetActive(true);
			Activate();
		}

		public virtual void Close()
		{
			GameOption.UnlockCharacterInput();
			if (!IsBlockStopTimer)
			{
				XTimeManager.Instance.Resume();
			}
			if (OnCloseCallback != null)
			{
				OnCloseCallback();
			}
			if (OnCloseCallback2 != null)
			{
				OnCloseCallback2(m_isSuccessed);
			}
			DialogManager.OpenedDialog = null;
			Deactivate();
			SetActive(false);
		}

		public virtual void Close(float delayTime)
		{
			CoroutineNextTimer(delayTime, new UnityAction(Close));
		}

		public virtual void Setup(object[] param)
		{
		}

		public override void Cancel()
		{
			if (!IsBlockInputClose)
			{
				Close();
			}
		}

		public virtual void CancelToggleGroup()
		{
		}

		/// <summary>
		/// Replaces any earlier callback rather than adding to it.
		/// </summary>
		public void SetClosedCallback(UnityAction OnClosed)
		{
			OnCloseCallback = OnClosed;
		}

		public void SetClosedCallback(UnityAction<bool> OnClosed)
		{
			OnCloseCallback2 = OnClosed;
		}

		public void ResetClosedCallback()
		{
			OnCloseCallback = null;
			OnCloseCallback2 = null;
		}

		public virtual void SetFollowing(Transform target)
		{
		}
	}
}
