// Stand-in for Unity's RigidbodyType2D and ForceMode2D (UnityEngine).
namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}
}
