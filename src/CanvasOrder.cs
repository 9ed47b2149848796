namespace ObmeRix
{
	/// <summary>
	/// Marks this object as the parent for one canvas layer: it registers with CanvasManager when
	/// initialised, so CanvasManager.Get(OrderName) returns it, and leaves on release.
	/// </summary>
	public class CanvasOrder : XBehaviour
	{
		public CanvasOrderNames OrderName;

		public int OrderTID
		{
			get { return BitConvert.Enum32ToInt(OrderName); }
		}

		protected override void OnInit()
		{
			base.OnInit();
			CanvasManager.Add(this);
		}

		protected override void OnRelease()
		{
			base.OnRelease();

			// Only the registered one removes the entry; CanvasManager keeps the first of duplicates.
			if (CanvasManager.Get(OrderName) == this)
			{
				CanvasManager.Remove(this);
			}
		}
	}
}
