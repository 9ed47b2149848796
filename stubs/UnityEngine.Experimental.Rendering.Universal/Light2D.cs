// Plain stand-in for Unity URP's Light2D (UnityEngine.Experimental.Rendering.Universal): a 2D light
// component that holds its colour; nothing is lit.
namespace UnityEngine.Experimental.Rendering.Universal
{
	public class Light2D : MonoBehaviour
	{
		private Color m_Color = Color.white;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
