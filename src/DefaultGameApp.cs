/*
 * Create makes a GameObject named @DefaultGameApp and attaches this XGameApp to it. Both start
 * hooks do nothing.
 */
using UnityEngine;

namespace ObmeRix
{
	public class DefaultGameApp : XGameApp
	{
		public static DefaultGameApp Create()
		{
			GameObject _object = new GameObject("@DefaultGameApp");
			return _object.AddComponent<DefaultGameApp>();
		}

		protected override void OnApplicationStart()
		{
		}

		protected override void OnApplicationStarted()
		{
		}
	}
}
