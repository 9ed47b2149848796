// Plain stand-in for Unity's rendering enums (UnityEngine.Rendering): ShadowCastingMode, BlendMode and
// BlendOp, with Unity's numeric values (the game stores them in materials as ints).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1
	}

	public enum BlendMode
	{
		One = 1,
		DstColor = 2,
		OneMinusDstColor = 4,
		SrcAlpha = 5,
		OneMinusSrcAlpha = 10
	}

	public enum BlendOp
	{
		Add = 0
	}
}
