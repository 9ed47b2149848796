/*
 * At start, hides chosen panels of the shared HUDCanvas while the tutorial named by TutorialName
 * is not complete. Each IsHide flag selects one panel: top, bottom or right.
 */
using ObmeRix.Data;

namespace ObmeRix
{
	public class HUDCanvasController : XBehaviour
	{
		public TutorialNames TutorialName;
		public string TutorialNameString;

		public bool IsHideTop = false;
		public bool IsHideBottom = false;
		public bool IsHideRight = false;

		protected override void OnStart()
		{
			base.OnStart();
			if (false == CheckTutorialCompleted())
			{
				Hide();
			}
		}

		protected bool CheckTutorialCompleted()
		{
			// A TutorialName of None counts as not completed, so the chosen panels are hidden.
			if (TutorialName != TutorialNames.None)
			{
				return GameApp.data.tutorial.IsComplete(TutorialName);
			}
			return false;
		}

		/// <summary>
		/// HUDCanvas.Instance is used without a null check, so a HUDCanvas must have run OnInit
		/// before any flag here is acted on.
		/// </summary>
		protected void Hide()
		{
			if (IsHideTop)
			{
				HUDCanvas.Instance.HideTopHUD();
			}
			if (IsHideBottom)
			{
				HUDCanvas.Instance.HideBottomHUD();
			}
			if (IsHideRight)
			{
				HUDCanvas.Instance.HideRightHUD();
			}
		}
	}
}
