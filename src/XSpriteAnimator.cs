/*
 * Pairs an XAnimator and an XSpriteRenderer as public inspector fields, with no logic of its own.
 */
namespace ObmeRix
{
	public class XSpriteAnimator : XBehaviour
	{
		public XAnimator xAnimator;
		public XSpriteRenderer xRenderer;
	}
}
