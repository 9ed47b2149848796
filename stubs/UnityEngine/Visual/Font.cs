// Plain stand-in for Unity's Font (UnityEngine): a named font asset for the legacy UI Text.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Font()
		{
		}
	}
}
