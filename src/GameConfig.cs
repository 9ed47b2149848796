/*
 * Declares an empty configuration class with no state or behaviour.
 */
using UnityEngine;


namespace ObmeRix
{
	public class GameConfig
	{
	}
}
