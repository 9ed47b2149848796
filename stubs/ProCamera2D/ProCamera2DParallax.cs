// Stand-in for ProCamera2D's parallax component (Com.LuisPedroFonseca.ProCamera2D): the game only keeps a reference
// to it (XMainCamera.cameraParallaxPro) and calls nothing on it.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2DParallax : MonoBehaviour
	{
	}
}
