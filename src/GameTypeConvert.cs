using UnityEngine;


namespace ObmeRix
{
	/// <summary>
	/// Builds numeric template IDs by packing type, stage and index fields into decimal digits of a
	/// parent ID. Weapon, passive, enhance and hitmark IDs multiply the parent by a power of ten
	/// and add their own fields.
	/// </summary>
	public class GameTypeConvert
	{
		//===============================================================================
		// Character
		//===============================================================================

		public static CharacterNames GetCharacterName(CharacterTypes characterType, int stage, int index)
		{
			// Example: type 3, stage 2, index 1 gives 321; a stage or index of 10 or more spills
			// into the next digit.
			int enumValue = characterType.Enum32ToInt() * 100 + stage * 10 + index;
			return enumValue.IntToEnum32<CharacterNames>();
		}

		public static int GetCharacterTID(CharacterTypes characterType, int stage, int index)
		{
			return characterType.Enum32ToInt() * 100 + stage * 10 + index;
		}

		public static int GetCharacterTID(int characterTypeToInt, int stage, int index)
		{
			return characterTypeToInt * 100 + stage * 10 + index;
		}

		//===============================================================================
		// Weapon
		//===============================================================================

		public static int GetWeaponTID(int characterTID, int index = 0)
		{
			// Example: character 321 with index 0 gives weapon 3210.
			return characterTID * 10 + index;
		}

		public static int GetWeaponPassiveTID(int weaponTID, int index)
		{
			// Example: weapon 3210 gives 32100 + 100001 = 132101.
			return (weaponTID * 10) + 100001;
		}

		public static int GetWeaponEnhanceTID(int weaponTID, int index)
		{
			return (weaponTID * 10) + 200001;
		}

		/// <summary>
		/// 조작법에 따라 다르게 획득
		/// </summary>
		public static int GetHitmarkTID(int weaponTID, AttackMethods attackMethod, int attackOrder, int index)
		{
			int attackMethodValue = attackMethod.Enum32ToInt();
			// Example: weapon 3210, method value 2, order 1, index 3 gives 321000000 + 2000 + 100
			// + 3 = 321002103.
			return weaponTID * 100000 + attackMethodValue * 1000 + attackOrder * 100 + index;
		}
	}
}
