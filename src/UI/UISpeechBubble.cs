/*
 * A pooled speech bubble that loads talk lines for an NPC and the current stage, types them one
 * after another and switches follow targets per line. Setup must succeed before Open. Each
 * finished line calls NextTalk through the typing text's completed event. Running out of lines
 * closes the bubble, runs the close callback, unlocks character input and despawns on the next
 * frame.
 */
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI
{
	/// <summary>
	/// UISpeechBubble
	///
	/// 대사 버블 오브젝트
	/// </summary>
	public class UISpeechBubble : UIFollowText
	{
		public UITypingText TypingText;
		public Animator TypingAnimator;
		public Transform[] Targets;
		public UnityAction OnCloseCallback;

		[SerializeField]
		private int currentIndex = 0;

		[SerializeField]
		private TalkStringData[] m_talkDatas = null;

		public bool IsOpened = false;

		public bool Setup(NpcNames talkCharacter, TutorialNames tutorial, bool isComplete, int affinity)
		{
			StageNames currenStage = GameApp.data.stage.CurrentStageName;
			TalkStringData[] talkDatas = JsonDataManager.FindTalkStringDataClone(talkCharacter, currenStage, tutorial, isComplete, affinity);

			// A null result and an empty array both log the same error and return false, and any
			// previously loaded lines stay in place.
			if (talkDatas != null)
			{
				if (talkDatas.Length == 0)
				{
					Log.Error("Failed to Load TalkDatas in SpeechBubble. CharacterName:{0}, Stage:{1}, Tutorial:{2}, IsComplete:{3}",
						talkCharacter.ToLogString(),
						currenStage.ToLogString(),
						tutorial.ToLogString(),
						isComplete.ToBoolString());
					return false;
				}

				m_talkDatas = talkDatas;
				currentIndex = 0;

				return true;
			}

			Log.Error("Failed to Load TalkDatas in SpeechBubble. CharacterName:{0}, Stage:{1}, Tutorial:{2}, IsComplete:{3}",
					talkCharacter.ToLogString(),
					currenStage.ToLogString(),
					tutorial.ToLogString(),
					isComplete.ToBoolString());
			return false;
		}

		public void SetFollowTargets(Transform[] targets)
		{
			Targets = targets;
			// The first target is followed until a line chooses its own, so targets needs at least
			// one entry.
			SetFollowTarget(targets[0]);
		}

		public void Open()
		{
			GameOption.LockCharacterInput();

			currentIndex = 0;
			IsOpened = true;

			if (TypingAnimator != null)
			{
				TypingAnimator.Play("Open");
			}
			NextTalk();
		}

		public void Close()
		{
			IsOpened = false;

			if (TypingAnimator != null)
			{
				TypingAnimator.Play("Close");
			}

			if (TypingText != null)
			{
				TypingText.Close();
			}

			if (OnCloseCallback != null)
			{
				OnCloseCallback.Invoke();
			}

			GameOption.UnlockCharacterInput();

			CoroutineNextFrame(Despawn);
		}

		private void Despawn()
		{
			CoroutineNextFrame(GameOption.UnlockCharacterInput);

			ResourceManager.Despawn(gameObject, Time.deltaTime);
		}

		private void NextTalk()
		{
			// currentIndex counts the lines already shown: with three lines, the fourth call finds
			// index 3 and closes.
			if (m_talkDatas.Length > currentIndex)
			{
				string text = m_talkDatas[currentIndex].GetString();
				if (TypingText != null)
				{
					TypingText.SetFullText(text);
					TypingText.ResetText();
					TypingText.RefreshFont();
					TypingText.StartTyping();
					TypingText.RegisterCompletedEvent(NextTalk);
				}

				// The target is chosen before currentIndex advances, so it belongs to the line
				// just started.
				SetSpeechBubbleFollowTarget();

				currentIndex++;
			}
			else
			{
				Close();
			}
		}

		private void SetSpeechBubbleFollowTarget()
		{
			// A bubble point index outside Targets keeps the current target.
			int index = m_talkDatas[currentIndex].BubblePointIndex;
			if (Targets.Length > index)
			{
				SetFollowTarget(Targets[index]);
			}
		}
	}
}
