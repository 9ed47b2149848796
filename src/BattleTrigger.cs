/*
 * A map object type that adds no behavior of its own beyond its MapObject base.
 */
namespace ObmeRix
{
	public class BattleTrigger : MapObject
	{
	}
}
