/*
 * Plays two localized lines one after the other with a typing effect, then closes itself. Setup
 * resets the index and loads the texts. NextTalk shows the current text and registers itself as
 * the typing component's completion callback, so each finished line advances to the next.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class DialogResearcher : XDialog
	{
		public override DialogNames DialogName => DialogNames.Researcher;

		public UITypingText TypingText;

		private string[] m_fullTexts;
		/// <summary>
		/// Index of the next text to show; it is already incremented by the time that text is
		/// typing.
		/// </summary>
		private int m_currentTextIndex;

		public override void Setup(object[] param)
		{
			base.Setup(param);

			m_currentTextIndex = 0;
			m_fullTexts = new string[]
			{
				Data.JsonDataManager.FindStringClone("Researcher_Description1"),
				Data.JsonDataManager.FindStringClone("Researcher_Description2")
			};

			NextTalk();
		}

		public override void Close()
		{
			base.Close();

			if (TypingText != null)
			{
				TypingText.Close();
			}
		}

		private void NextTalk()
		{
			// After the last text (index 2 of a two-entry array) this branch fails and the dialog
			// closes.
			if (m_fullTexts.Length > m_currentTextIndex)
			{
				if (TypingText != null)
				{
					string text = m_fullTexts[m_currentTextIndex];
					TypingText.SetFullText(text);
					TypingText.ResetText();
					TypingText.RefreshFont();
					TypingText.StartTyping();

					TypingText.RegisterCompletedEvent(NextTalk);
				}

				m_currentTextIndex++;
			}
			else
			{
				// Reached from the completion callback after the final line, so the dialog closes
				// without extra input.
				Close();
			}
		}
	}
}
