/*
 * Behaviour-tree action that does nothing but end immediately, so it always completes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ObmeRix;
using UnityEngine;

namespace ObmeRix
{
	[Category("@ObmeRix/Chase")]
	public class ActionChaseJump : ActionTask<Character>
	{
		protected override void OnExecute()
		{
			EndAction();
		}
	}
}
