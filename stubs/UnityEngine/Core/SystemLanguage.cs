// Stand-in for Unity's SystemLanguage (UnityEngine): the members the game names, with Unity's values.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		German = 15,
		Japanese = 22,
		Korean = 23,
		Russian = 30,
		ChineseSimplified = 40,
		ChineseTraditional = 41
	}
}
