// Stand-in for Unity's Collision2D (UnityEngine): the details of a 2D contact as handed to collision
// messages (collider is the other collider). The game declares no
// collision handlers, so Physics2D sends none; the type is here for the callers that name it.
namespace UnityEngine
{
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
	}
}
