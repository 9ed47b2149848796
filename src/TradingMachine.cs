/*
 * Operating opens the trade dialog with TradeItems and makes it follow this object. Closing the
 * dialog runs Operated and then clears m_isOperated.
 */
using ObmeRix.ProCamera;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	public class TradingMachine : MapObject
	{
		public TradeItem[] TradeItems;

		public override void Operate()
		{
			base.Operate();
			OpenDialog();
		}

		private void StartCinematic()
		{
			CinematicInfo info = CinematicInfo.AppearCinematic();
			ProCamera.XMainCamera.Instance.PlayCinematic(info);
		}

		private void OpenDialog()
		{
			UI.XDialog xDialog = UI.DialogManager.Get(DialogNames.Trade);
			if (!(xDialog == null))
			{
				xDialog.Open();
				xDialog.Setup(TradeItems);
				xDialog.SetClosedCallback(OnClosedDialog);
				xDialog.SetFollowing(base.transform);
			}
		}

		private void OnClosedDialog()
		{
			Operated();
			// This is cleared after Operated, so the operated flag is not left set once the dialog
			// closes.
			m_isOperated = false;
		}
	}
}
