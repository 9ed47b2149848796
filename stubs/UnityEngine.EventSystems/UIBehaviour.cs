// Plain stand-in for Unity's UIBehaviour (UnityEngine.EventSystems): the MonoBehaviour base of the UI
// components. The game names the namespace in a using and uses nothing else from it.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
