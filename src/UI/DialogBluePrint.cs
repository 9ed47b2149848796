/*
 * Dialog that polls input every late frame until decided, then closes itself after running the
 * base decision.
 */
using UnityEngine;
using ObmeRix.Data;
using ObmeRix.Data.Game;

namespace ObmeRix.UI
{
	public class DialogBluePrint : XDialog
	{
		public override DialogNames DialogName => DialogNames.BluePrint;

		private void LateUpdate()
		{
			if (!m_isDecided)
			{
				this.UpdateInput();
			}
		}

		protected override void Decide()
		{
			base.Decide();
			this.Close();
		}
	}
}
