// Small working replacement for 2DxFX's grayscale effect (_2dxFX_GrayScale), written from the game's calls: a plain
// component holding whether its shader is refreshed each frame (ActiveUpdate); it is switched with enabled.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
	public bool ActiveUpdate = true;
}
