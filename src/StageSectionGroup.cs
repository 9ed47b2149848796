/*
 * Keeps one section of Sections uncovered at a time. At stage start the first section is uncovered
 * and the rest are covered. Each entry runs EnterSection on the matching index and ExitSection on
 * every other section.
 */
using UnityEngine;

namespace ObmeRix
{
	public class StageSectionGroup : XBehaviour
	{
		public StageSection[] Sections;

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		private void OnStageStarted()
		{
			if (Sections != null &&
				0 < Sections.Length)
			{
				Sections[0].DeactivateCover();

				for (int i = 1; i < Sections.Length; i++)
				{
					Sections[i].ActivateCover();
				}
			}
		}

		public void OnEnterSection(int index)
		{
			// An index outside the array makes every section exit.
			for (int i = 0; i < Sections.Length; i++)
			{
				if (i == index)
				{
					Sections[i].EnterSection();
				}
				else
				{
					Sections[i].ExitSection();
				}
			}
		}
	}
}
