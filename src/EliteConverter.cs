namespace ObmeRix
{
	public static class EliteConverter
	{
		/// <summary>
		/// Builds a fresh deck on every call, so each listed trait has an equal chance and repeated
		/// calls are independent. The result is the enum value as an int.
		/// </summary>
		public static int PickEliteTrait()
		{
			Deck<EliteTraitNames> deck = new Deck<EliteTraitNames>();

			// 저항(Resistance)
			deck.Add(EliteTraitNames.ResistanceElectric); // 전기를 저항하는
			deck.Add(EliteTraitNames.ResistanceIgnition); // 발화를 저항하는
			deck.Add(EliteTraitNames.ResistanceFrozen);   // 냉기를 저항하는

			deck.Add(EliteTraitNames.Swiftness);        // 신속의 (이동 속도 20%증가)                           // 민첩
			deck.Add(EliteTraitNames.ReinforcedArmor);  // 강화된 장갑의 (50%감소된 물리 피해&체력0이하 시 방어상승) // 완강
			deck.Add(EliteTraitNames.Acceleration);     // 가속의 (공격속도 20% 증가)                           // 신속(스피드)

			// Shuffle must come before Pick, or the pick would follow insertion order.
			deck.Shuffle();

			return deck.Pick().Enum32ToInt();
		}

		/// <summary>
		/// Same scheme as PickEliteTrait: every listed skill is equally likely, and the enum value
		/// is returned as an int.
		/// </summary>
		public static int PickEliteSkill()
		{
			Deck<EliteSkillNames> deck = new Deck<EliteSkillNames>();

			deck.Add(EliteSkillNames.ElectricShock);    // 감전 피해
			deck.Add(EliteSkillNames.Unstoppable);      // 멈출 수 없는    : 움직임에 영향을 받지 않으며, 밀쳐지지 않는다. 무력화 방어 상태에서도 공격 가능, 느려지지 않음
			deck.Add(EliteSkillNames.Blink);            // 순간이동
			deck.Add(EliteSkillNames.CorpsesExplosion); // 시체 폭발

			deck.Shuffle();

			return deck.Pick().Enum32ToInt();
		}
	}
}
