// Stand-in for Unity's Space (UnityEngine): the axes Transform.Translate moves along.
namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}
}
