// Plain stand-in for Unity's Texture and Texture2D (UnityEngine): an image asset; no size or pixels
// are kept.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}
