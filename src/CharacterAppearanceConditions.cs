/*
 * Keeps this object active only when the current character matches characterName, checked once at
 * start.
 */
namespace ObmeRix
{
	/// <summary>
	/// 캐릭터 등장 조건
	/// </summary>
	public class CharacterAppearanceConditions : XBehaviour
	{
		public CharacterNames characterName;

		protected override void OnStart()
		{
			base.OnStart();

			SetActive(characterName == GameApp.data.character.CurrentCharacterName);
		}
	}
}
