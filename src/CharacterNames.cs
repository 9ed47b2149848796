using UnityEngine;

namespace ObmeRix
{
	/// <summary> 캐릭터 종류 </summary>
	public enum CharacterNames
	{
		None = 0,

		// 플레이어 캐릭터
		Player = 1000,
		/// <summary>
		/// Values are implicit after Player = 1000, so Kill is 1001, Darcy 1002, Jenny 1003 and
		/// Jett 1004.
		/// </summary>
		Kill,
		Darcy,
		Jenny,
		Jett,

		#region 일반 캐릭터

		#region 자이언트

		/// <summary>"빨간 머리 쥐"</summary>
		RedHairRat = 2101,

		/// <summary>"초록 개구리"</summary>
		GreenFrog,

		/// <summary> "해머 개구리 - 자토" </summary>
		Zato,

		/// <summary> "해머 개구리" </summary>
		HammerFrog,
		/// <summary> "전기톱 쥐" </summary>
		ChainsawRat,
		/// <summary> "징 개구리" </summary>
		HornFrog,
		/// <summary>
		/// GunRat is 2107, PotionRat 2108 and GasRat 2109. The elite block repeats this order from
		/// 3101, so each elite is its base plus 1000.
		/// </summary>
		GunRat,
		PotionRat,
		GasRat,
		#endregion 자이언트

		#region 트루퍼

		/// <summary> "데드 캅" </summary>
		DeadCop = 2201,

		/// <summary> "점프 거미" </summary>
		JumpSpider,
		Stinger,

		/// <summary> "호넷티스 <br>Hornetis" </summary>
		Hornetis,

		/// <summary>"산성 탱크 <br>Acid Tank"</summary>
		AcidTank,

		/// <summary> "휘프랜터 <br>(Killer Whiplanter)" </summary>
		Whiplanter,

		/// <summary>
		/// Hive is 2207, and this block ends with DeathWorm at 2213.
		/// </summary>
		Hive,
		/// <summary> "러너 <br>Assasinator - Soldier(Runner)" </summary>
		Runner,
		/// <summary> "벌크 <br>Assasinator - Soldier(Bulk)" </summary>
		Bulk,
		Guile,
		Stalker,
		Bulbug,
		DeathWorm,
		#endregion 트루퍼

		#region 디스토션

		/// <summary>
		/// Buffalo, at the end of this block, is 2306.
		/// </summary>
		BatBoy = 2301,
		Ghost,
		MissileDrone,
		Shadow,
		GuardianVTEX,
		/// <summary> 버팔로 </summary>
		Buffalo,
		#endregion 디스토션

		#region 자비스 특수 몬스터

		RifleMan = 2401,
		GatlingMan,
		/// <summary>
		/// DiveDrone is set to 2404, so 2403 is unassigned in both this block and the elite block.
		/// Lightsaber continues at 2405.
		/// </summary>
		DiveDrone = 2404,
		Lightsaber,
		Templer,
		/// <summary>
		/// The tutorial variants are 2407 and 2408 and have no elite counterparts.
		/// </summary>
		TutorialRifleMan,
		TutorialLightsaber,

		#endregion 자비스 특수 몬스터

		/// <summary> 선인장 </summary>
		Cactus = 2901,

		#endregion 일반 캐릭터

		#region 정예 캐릭터

		#region 자이언트 정예

		/// <summary>"빨간 머리 쥐 정예"</summary>
		RedHairRatElite = 3101,

		/// <summary>"초록 개구리 정예"</summary>
		GreenFrogElite,

		/// <summary> "해머 개구리 - 자토 정예" </summary>
		ZatoElite,

		/// <summary> "해머 개구리 정예" </summary>
		HammerFrogElite,
		/// <summary> "전기톱 쥐 정예" </summary>
		ChainsawRatElite,
		/// <summary> "징 개구리 정예" </summary>
		HornFrogElite,
		/// <summary>
		/// GunRatElite is 3107, GunRat plus 1000. Both blocks must keep the same order for that
		/// offset to hold.
		/// </summary>
		GunRatElite,
		PotionRatElite,
		GasRatElite,
		#endregion 자이언트 정예

		#region 트루퍼 정예

		/// <summary> "데드 캅 정예" </summary>
		DeadCopElite = 3201,

		/// <summary> "점프 거미 정예" </summary>
		JumpSpiderElite,
		StingerElite,

		/// <summary> "호넷티스 정예 <br>Hornetis" </summary>
		HornetisElite,

		/// <summary>"산성 탱크 정예 <br>Acid Tank"</summary>
		AcidTankElite,

		/// <summary> "휘프랜터 정예 <br>(Killer Whiplanter)" </summary>
		WhiplanterElite,

		/// <summary>
		/// HiveElite is 3207, matching Hive at 2207.
		/// </summary>
		HiveElite,
		/// <summary> "러너 정예 <br>Assasinator - Soldier(Runner)" </summary>
		RunnerElite,
		/// <summary> "벌크 정예 <br>Assasinator - Soldier(Bulk)" </summary>
		BulkElite,
		GuileElite,
		StalkerElite,
		BulbugElite,
		DeathWormElite,
		#endregion 트루퍼 정예

		#region 디스토션 정예

		BatBoyElite = 3301,
		GhostElite,
		MissileDroneElite,
		ShadowElite,
		GuardianVTEXElite,
		/// <summary> 버팔로 </summary>
		BuffaloElite,
		#endregion 디스토션 정예

		#region 자비스 특수 몬스터 정예

		RifleManElite = 3401,
		GatlingManElite,
		/// <summary>
		/// This is set explicitly to 3404 to match DiveDrone at 2404.
		/// </summary>
		DiveDroneElite = 3404,
		LightsaberElite,
		TemplerElite,
		#endregion 자비스 특수 몬스터 정예
		#endregion 정예 캐릭터

		McGree = 4101,
		/// <summary>
		/// Charlotte is 4201, so the egg below is 4202.
		/// </summary>
		Charlotte = 4201,

		/// <summary> 캐릭터 샬럿이 낳는 알 </summary>
		CharlotteEgg,

		MechanicFighter = 4301,
		Electra = 4401,
		ElectraDrone = 4402,
		Ratmotan = 5101,
		Plantos = 5201,
		PlantosPlant = 5202,
		PlantosThicketFlower = 5203,
		Cyclopes = 5302,
		Panus = 5401,

		/// <summary> 오버 드라이브 </summary>
		PanusOD = 5402,

		Uranos = 5403,
		/// <summary>
		/// DroneNo1 to DroneNo10 follow as 6001 to 6010.
		/// </summary>
		DroneNo0 = 6000,
		DroneNo1,
		DroneNo2,
		DroneNo3,
		DroneNo4,
		DroneNo5,
		DroneNo6,
		DroneNo7,
		DroneNo8,
		DroneNo9,
		DroneNo10,
		/// <summary>
		/// ThunderStorm is 7101. Ninja below restarts numbering at 9000, so its three types are
		/// 9001 to 9003.
		/// </summary>
		ThunderStorm = 7101,

		/// <summary> 직업이 닌자인 몬스터들을 위한 범주 </summary>
		Ninja = 9000,

		/// <summary> 근접 닌자 </summary>
		MeleeNinja,

		/// <summary> 쿠나이 닌자 </summary>
		RangeNinja,

		/// <summary> 돌진 닌자 </summary>
		DashNinja,
	}
}
