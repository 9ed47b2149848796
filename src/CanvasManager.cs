/*
 * Keeps a static registry of CanvasOrder objects keyed by their OrderTID, shared by every caller
 * in the process. Add keeps the first order registered under a TID and ignores later ones with the
 * same TID, and Remove ignores orders that are not registered. Get converts a CanvasOrderNames
 * value to its int key and returns null when nothing is registered under it.
 */
using System.Collections.Generic;

namespace ObmeRix
{
	public class CanvasManager
	{
		public static Dictionary<int, CanvasOrder> canvasOrders = new Dictionary<int, CanvasOrder>();

		public static void Add(CanvasOrder canvasOrder)
		{
			if (canvasOrders.ContainsKey(canvasOrder.OrderTID) == false)
			{
				canvasOrders.Add(canvasOrder.OrderTID, canvasOrder);
			}
		}

		public static void Remove(CanvasOrder canvasOrder)
		{
			if (canvasOrders.ContainsKey(canvasOrder.OrderTID) == true)
			{
				canvasOrders.Remove(canvasOrder.OrderTID);
			}
		}

		public static void Clear()
		{
			canvasOrders.Clear();
		}

		public static CanvasOrder Get(CanvasOrderNames canvasOrderName)
		{
			int canvasOrderTID = BitConvert.Enum32ToInt(canvasOrderName);
			if (false == canvasOrders.ContainsKey(canvasOrderTID))
			{
				return null;
			}

			return canvasOrders[canvasOrderTID];
		}

		public static void Show()
		{
			for (int i = 1; i < 8; i++)
			{
				var canvasOrderName = BitConvert.IntToEnum32<CanvasOrderNames>(i);
				CanvasOrder canvasOrder = Get(canvasOrderName);
			}
		}
	}
}
