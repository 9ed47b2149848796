// Plain stand-in for Unity's CanvasGroup (UnityEngine): the group holds its alpha. Nothing is drawn.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;

		/// <summary>
		/// Opacity of the group, kept within 0..1.
		/// </summary>
		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}
	}
}
