// HUD tests: the host's HUD (example/Hud.cs) in the tests' battle scene and in the GameMain scene, and the UI prefabs the
// game spawns by name, each doing its job as the game drives it: the player's gauges and attack, core and gear buttons,
// the bars, stacks and floaty texts over characters, the boss's gauge, the battle's missions, the stage's name, risk
// (with its timer) and currencies, the buff list's toggle, and the HUD's panels that a linked cinematic hides.
using System;
using System.Linq;
using ObmeRix.Data;
using ObmeRix.Example;
using ObmeRix.ProCamera;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace ObmeRix.Tests
{
	/// <summary>
	/// Each test starts either the tests' battle scene (BattleScene.Start) or a named stage
	/// (StartStage, with an optional setup action run before it). It then finds the UI component by
	/// type, drives the game through frames, key presses or direct changes to GameApp.data, and
	/// asserts on slider values, texts, colors and active states. RunUntil steps frames until a
	/// condition holds, Press holds a bound key for one frame, and ScreenPoint projects a world
	/// point for position checks. Only the cinematic test changes a stage asset; it stores that
	/// asset and its data in m_stage and m_stageData so that Dispose can write the data back.
	/// </summary>
	public class HudTests : EngineTest
	{
		/// <summary>
		/// Set only by UseStageEnterCinematic and null in every other test, so Dispose restores
		/// nothing for them.
		/// </summary>
		private StageAsset m_stage;
		/// <summary>
		/// Holds what m_stage.Data returned before UseStageEnterCinematic changed it.
		/// </summary>
		private StageAssetData m_stageData;

		/// <summary>
		/// The game keeps the stage assets it first read for the whole process, so a changed stage
		/// asset would carry its cinematic settings into later tests unless its data is written
		/// back here.
		/// </summary>
		public override void Dispose()
		{
			if (m_stage != null)
			{
				m_stage.Data = m_stageData;
			}
			// Runs after the restore, so the engine reset and the data folder removal come last.
			base.Dispose();
		}

		[Fact]
		public void PlayerHealthBarShowsDamageTaken()
		{
			BattleScene.Start();
			Vital vital = CharacterManager.playerCharacter.MyVital;
			HUDPlayerHealthProgressBar bar = (HUDPlayerHealthProgressBar)Object.FindObjectOfType(typeof(HUDPlayerHealthProgressBar));
			Assert.Equal(1f, bar.sliderProgress.value);
			Assert.Equal(vital.MaxHealth.ToString(), bar.MaxValueTextPro.GetContent());

			int health = vital.CurrentHealth;
			// The player is not moved, so this waits up to 300 frames for the monster to reach and
			// hit him; on timeout the assert below fails with its message.
			RunUntil(() => vital.CurrentHealth < health, 300);
			// Gives both the front and the back slider 30 frames to settle on the new rate before
			// they are compared.
			BattleScene.Frames(30);

			Assert.True(vital.CurrentHealth < health, "the monster hit the player");
			// The precision of 3 compares the slider to the health rate rounded to three decimal
			// places.
			Assert.Equal(vital.health.Rate, bar.sliderProgress.value, 3);
			Assert.Equal(vital.health.Rate, bar.sliderProgressBack.value, 3);
			Assert.Equal(vital.CurrentHealth.ToString(), bar.ValueTextPro.GetContent());
		}

		[Fact]
		public void DamageFloatyTextShowsWhereHitLands()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			int health = player.MyVital.CurrentHealth;
			RunUntil(() => player.MyVital.CurrentHealth < health, 300);
			BattleScene.Frames(2);

			// Several floaty texts can exist at once, so the damage number is picked as the one
			// with a number text that follows the player's HUD point.
			XFloatyText text = Array.Find(Object.FindObjectsOfType(typeof(XFloatyText)).Cast<XFloatyText>().ToArray(),
				t => t.NumberText != null && t.FollowObject.m_followingPoint == player.HUDPoint);
			Assert.NotNull(text);
			Assert.Equal((health - player.MyVital.CurrentHealth).ToString(), text.NumberText.GetContent());
			// The text sits exactly on the projected HUD point, with no offset, unlike the monster
			// bar below.
			Assert.Equal(ScreenPoint(player.HUDPoint), text.position);
		}

		[Fact]
		public void MonsterHealthBarFollowsMonsterAndDropsWhenHit()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			MonsterCharacter monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			// A monster's health has no bar until something binds one; the bar asserted after the
			// skill shows that hitting it does.
			Assert.Null(monster.MyVital.health.ProgressBar);
			// Waits up to 300 frames for the monster to come within 2.8 units of the player, so
			// the skill pressed next can land.
			RunUntil(() => monster.position.x - player.position.x <= 2.8f, 300);

			Press(CommandNames.Skill);
			BattleScene.Frames(40);

			UIProgressBar bar = monster.MyVital.health.ProgressBar;
			Assert.NotNull(bar);
			Assert.True(monster.MyVital.health.Rate < 1f, "the skill hit the monster");
			Assert.Equal(monster.MyVital.health.Rate, bar.sliderProgress.value, 3);
			Assert.Equal(monster.MyVital.health.Rate, bar.sliderProgressBack.value, 3);
			Assert.Same(CanvasManager.Get(CanvasOrderNames.IngameVFX).transform, bar.transform.parent);
			// The bar follows the monster's HUD point shifted by its follower's ScreenOffset.
			Assert.Equal(ScreenPoint(monster.HUDPoint) + bar.GetComponent<UIFollowObject>().ScreenOffset, bar.position);
		}

		[Fact]
		public void SkillUseShowsOnManaBarAndSkillButton()
		{
			BattleScene.Start();
			Vital vital = CharacterManager.playerCharacter.MyVital;
			HUDPlayerManaProgressBar manaBar = (HUDPlayerManaProgressBar)Object.FindObjectOfType(typeof(HUDPlayerManaProgressBar));
			HUDPlayerAttack skill = Array.Find(Object.FindObjectsOfType(typeof(HUDPlayerAttack)).Cast<HUDPlayerAttack>().ToArray(),
				b => b.Type == HUDPlayerAttack.Types.Skill);
			UICooldownProgressBar cooldown = skill.CooldownProgressbar;
			Assert.Equal(1f, manaBar.sliderProgress.value);
			Assert.Equal("30", skill.ManaCostText.GetContent());

			Press(CommandNames.Skill);
			BattleScene.Frames(40);

			// The skill's cost of 30 is taken from a full 100 mana, which gives 70 and a slider of
			// 70 / 100 = 0.7.
			Assert.Equal(70, vital.CurrentMana);
			Assert.Equal(0.7f, manaBar.sliderProgress.value, 3);
			Assert.Equal("70", manaBar.ValueTextPro.GetContent());
			// BladeSkill cools down for 3 s.
			Assert.True(cooldown.SliderProgress.value > 0.5f, "the skill button shows its cooldown");
			Assert.Equal("3", cooldown.LastTimeText.GetContent());
			// Together with the 40 frames above, 191 frames pass after the press, so the 3 s
			// cooldown has run out and its text is emptied.
			BattleScene.Frames(151);
			Assert.Equal(0f, cooldown.SliderProgress.value);
			Assert.Equal(string.Empty, cooldown.LastTimeText.GetContent());
		}

		[Fact]
		public void ActiveCoreAndGearShowOnTheirButtons()
		{
			BattleScene.Start();
			HUDPlayerActiveCore core = (HUDPlayerActiveCore)Object.FindObjectOfType(typeof(HUDPlayerActiveCore));
			HUDPlayerActiveGear gear = (HUDPlayerActiveGear)Object.FindObjectOfType(typeof(HUDPlayerActiveGear));
			// With no core the level group is hidden, and with no gear the gear button stays
			// covered.
			Assert.False(core.LevelGroup.activeSelf);
			Assert.True(gear.CoverImage.gameObject.activeSelf);

			GameApp.data.core.Add(CoreNames.FlareBlitz, Grades.Rare);
			GameApp.data.gear.Add(GearNames.ActionButton);

			// No frame runs between the data change and these asserts, so both buttons react to
			// the Add calls themselves.
			Assert.True(core.LevelGroup.activeSelf);
			Assert.Equal(StringGetter.GetLevel(1), core.LevelText.GetContent());
			Assert.False(gear.CoverImage.gameObject.activeSelf);
		}

		[Fact]
		public void StackShowsInGroupOverCharacter()
		{
			BattleScene.Start();
			MonsterCharacter monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			UIStackGroup group = Array.Find(Object.FindObjectsOfType(typeof(UIStackGroup)).Cast<UIStackGroup>().ToArray(), g =>
				g.GetComponent<UIFollowObject>() != null && g.GetComponent<UIFollowObject>().m_followingPoint == monster.HUDPoint);
			Assert.NotNull(group);
			UIStackGauge gauge = Array.Find(group.GetComponentsInChildren<UIStackGauge>(true),
				g => g.StackName == StackNames.Electric);
			Assert.False(gauge.gameObject.activeSelf);

			// As a hit with a target stack adds it: the first hit makes the stack, each hit counts.
			monster.stackSystem.Add(StackNames.Electric, CharacterManager.playerCharacter);
			monster.stackSystem.AddStackCount(StackNames.Electric);
			monster.stackSystem.AddStackCount(StackNames.Electric);
			BattleScene.Frames(60);

			Assert.True(gauge.gameObject.activeSelf);
			// Two counts against a maximum of five fill the stack gauge to 0.4.
			Assert.Equal(2f / 5f, gauge.StackProgressBar.sliderProgress.value, 3);
			float timeLeft = gauge.TimeProgressBar.sliderProgressBack.value;
			Assert.True(timeLeft > 0f && timeLeft < 1f, "the stack's time drains");
			// The stack lasts 5 s after its last count.
			BattleScene.Frames(260);
			// 60 + 260 = 320 frames after the last count, the stack has expired, its gauge is
			// hidden and its count is back to 0.
			Assert.False(gauge.gameObject.activeSelf);
			Assert.Equal(0, monster.stackSystem.GetStackCount(StackNames.Electric));
		}

		[Fact]
		public void BossHealthBarShowsBossUntilItDies()
		{
			BattleScene.StartStage(StageNames.Stage_01_Boss, null, 60);
			HUDBossHealthProgressBar bar = null;
			BossCharacter boss = null;
			// The closure writes bar and boss on each frame, so both hold the found objects once
			// the boss exists and its health is bound to the HUD bar, checked for up to 600
			// frames.
			RunUntil(() =>
			{
				bar = (HUDBossHealthProgressBar)Object.FindObjectOfType(typeof(HUDBossHealthProgressBar));
				boss = (BossCharacter)Object.FindObjectOfType(typeof(BossCharacter));
				return boss != null && boss.MyVital.health.ProgressBar == bar;
			}, 600);
			CanvasGroup group = bar.GetComponent<CanvasGroup>();

			// The boss's spawn binds the bar to its health and fades it in.
			Assert.Same(bar, boss.MyVital.health.ProgressBar);
			BattleScene.Frames(40);
			Assert.Equal(StringGetter.GetSpeakerName(CharacterNames.Ratmotan.ToString()), bar.NameText.GetContent());
			Assert.Equal(1f, bar.sliderProgress.value);
			Assert.Equal(1f, group.alpha);

			boss.MyVital.Suicide(CharacterManager.playerCharacter);
			BattleScene.Frames(40);
			// Forty frames after the death the back slider has reached 0, but the fade-out has not
			// started yet.
			Assert.Equal(0f, bar.sliderProgressBack.value);
			Assert.Equal(1f, group.alpha);
			// It fades out 3 s after the death, in half a second.
			BattleScene.Frames(240);
			Assert.Equal(0f, group.alpha);
		}

		[Fact]
		public void StageEnterCinematicHidesHudThenBringsItBack()
		{
			BattleScene.StartStage(StageNames.Tutorial_Prison, UseStageEnterCinematic, 60);
			HUDCanvas hud = HUDCanvas.Instance;
			Assert.True(GameOption.IsLockCharacterInput, "the cinematic plays");
			// During the cinematic the top HUD is pushed 400 units up and the bottom HUD 400 units
			// down.
			Assert.Equal(new Vector2(0f, 400f), hud.TopHUD.anchoredPosition);
			Assert.Equal(new Vector2(0f, -400f), hud.BottomHUD.anchoredPosition);

			// The input lock lifts when the cinematic ends, so waiting for that marks the HUD's
			// return.
			RunUntil(() => !GameOption.IsLockCharacterInput, 300);
			BattleScene.Frames(40);
			Assert.Equal(new Vector2(0f, -50f), hud.TopHUD.anchoredPosition);
			Assert.Equal(Vector2.zero, hud.BottomHUD.anchoredPosition);
		}

		[Fact]
		public void BattleMissionShowsAndIsCheckedOffWhenDone()
		{
			BattleScene.StartStage(StageNames.Stage_01_01, null, 60);
			HUDMission missions = (HUDMission)Object.FindObjectOfType(typeof(HUDMission));
			Assert.True(missions.MissionTexts.ContainsKey(BattleMissions.KillAllMonsters));
			UCMissionText text = missions.MissionTexts[BattleMissions.KillAllMonsters];
			Assert.Same(missions.transform, text.transform.parent);
			Assert.Equal(JsonDataManager.FindStringClone("BattleMissions_KillAllMonsters"), text.Text.GetContent());
			Assert.False(text.CheckImage.gameObject.activeSelf);

			// The section's entrance brings out its monster; with it dead, the mission is done and the port is next.
			KeyCode right = (KeyCode)GameApp.data.input.GetInputDeviceControl(InputDevices.KeyBoard)[CommandNames.DirectionRight].Key;
			Input.SetKey(right, true);
			RunUntil(() => CharacterManager.playerCharacter.position.x >= -4.5f, 600);
			// The key is released so the player stops before the monster is killed.
			Input.SetKey(right, false);
			BattleScene.Frames(10);
			((MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter))).MyVital.Suicide();
			BattleScene.Frames(2);

			// The done mission's key leaves MissionTexts, but its text object stays and is checked
			// off in yellow.
			Assert.False(missions.MissionTexts.ContainsKey(BattleMissions.KillAllMonsters));
			Assert.True(missions.MissionTexts.ContainsKey(BattleMissions.OperatePort));
			Assert.True(text.CheckImage.gameObject.activeSelf);
			Assert.Equal(Color.yellow, text.Text.TextPro.color);
			// The done line turns gray and goes a second later.
			BattleScene.Frames(60);
			Assert.Equal(Color.gray, text.Text.TextPro.color);
			Assert.False(text.gameObject.activeSelf);
		}

		[Fact]
		public void RiskTimerWarnsThenRaisesRiskLevel()
		{
			BattleScene.StartStage(StageNames.Stage_01_01, () => GameApp.data.stage.ElapsedTime = 55f, 60);
			HUDStageRisk risk = HUDCanvas.Instance.StageRisk;
			UIGameNotice notice = UIGameNotice.Instance;
			// The time saved at the last stage's end goes on; the last 10 s of the 60 s of risk level 0 are warned of.
			Assert.Equal(0, GameApp.data.stage.RiskLevel);
			Assert.Equal("0:55", risk.GameElapsedTimeText.GetContent());
			// The precision of 1 allows for the frames the stage start has already run.
			Assert.Equal(55f / 60f, risk.AppearRateProgressbar.sliderProgress.value, 1);
			Assert.Equal(JsonDataManager.FindStringClone("StageRisk_Warning"), notice.NoticeText.GetContent());
			Assert.True(notice.NoticeText.TextPro.color.a > 0f, "the warning shows");
			Assert.False(risk.RiskLevelIcons[0].ActiveImage.gameObject.activeSelf);

			// 300 frames take the elapsed time past the 60 s of risk level 0, so the level rises,
			// its first icon lights up and the warning clears.
			BattleScene.Frames(300);
			Assert.Equal(1, GameApp.data.stage.RiskLevel);
			Assert.True(risk.RiskLevelIcons[0].ActiveImage.gameObject.activeSelf);
			Assert.False(risk.RiskLevelIcons[1].ActiveImage.gameObject.activeSelf);
			Assert.True(risk.AppearRateProgressbar.sliderProgress.value < 0.1f, "the next level's time starts");
			Assert.Equal(string.Empty, notice.NoticeText.GetContent());
		}

		[Fact]
		public void StageStartShowsStageNameRiskAndCurrencies()
		{
			BattleScene.StartStage(StageNames.Tutorial_Prison, null, 60);
			string stageName = StringGetter.GetStageName(StageNames.Tutorial_Prison);
			Assert.False(string.IsNullOrEmpty(stageName));

			UIStageName intro = (UIStageName)Object.FindObjectOfType(typeof(UIStageName));
			Assert.Equal(stageName, intro.StageNameText.GetContent());
			Assert.True(intro.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Enable"));

			HUDStageRisk risk = HUDCanvas.Instance.StageRisk;
			Assert.Equal(stageName, risk.StageNameText.GetContent());
			Assert.Equal("ASSAULT LEVEL <color=#F8BF24>NORMAL</color>", risk.DifficultyText.GetContent());
			Assert.Equal("0:00", risk.GameElapsedTimeText.GetContent());
			// The number of risk icons follows the DEFAULT_STAGE_RISK_LEVEL_MAX constant rounded
			// to an int.
			int maxRisk = Mathf.RoundToInt(JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_STAGE_RISK_LEVEL_MAX));
			Assert.Equal(maxRisk, risk.RiskLevelIconGroup.GetComponentsInChildren<RiskLevelIcon>().Length);

			UCCurrency[] currencies = HUDCanvas.Instance.PlayerCurrency.GetComponentsInChildren<UCCurrency>();
			Assert.Equal(5, currencies.Length);
			Assert.All(currencies, c => Assert.Equal(GameApp.data.currency.Get(c.Name).ToString(), c.Text.GetContent()));
		}

		[Fact]
		public void CurrencyGainedShowsInHudCurrency()
		{
			BattleScene.StartStage(StageNames.Tutorial_Prison, null, 60);
			UCCurrency coin = Array.Find(HUDCanvas.Instance.PlayerCurrency.GetComponentsInChildren<UCCurrency>(),
				c => c.Name == CurrencyNames.Coin);
			int coins = GameApp.data.currency.Get(CurrencyNames.Coin);

			GameApp.data.currency.Add(CurrencyNames.Coin, 30);

			// The coin text shows the new sum with no frame run after the Add.
			Assert.Equal((coins + 30).ToString(), coin.Text.GetContent());
		}

		[Fact]
		public void BuffListToggleShowsAndHidesTheOtherSlots()
		{
			BattleScene.Start();
			HUDBuffManager list = (HUDBuffManager)Object.FindObjectOfType(typeof(HUDBuffManager));
			HUDBuffItem[] items = list.GetComponentsInChildren<HUDBuffItem>();
			// The last slot is checked because it is one of the slots the toggle hides.
			HUDBuffItem last = items[items.Length - 1];
			Toggle toggle = list.GetComponentInChildren<Toggle>();
			Assert.False(last.BuffIconImage.enabled);

			toggle.isOn = true;
			BattleScene.Frames(30);
			Assert.True(last.BuffIconImage.enabled);
			Assert.True(last.CoverIconImage.enabled);

			toggle.isOn = false;
			BattleScene.Frames(30);
			Assert.False(last.BuffIconImage.enabled);
			// Closing the list hides the last slot again, while the first slot stays shown.
			Assert.True(items[0].BuffIconImage.enabled);
		}

		/// <summary>
		/// Changes a copy of the first stage's data to ask for an entrance cinematic linked with the HUD.
		/// </summary>
		private void UseStageEnterCinematic()
		{
			// The asset and its data are stored before the change so Dispose can write the data
			// back.
			m_stage = AssetManager.GetStageAsset(StageNames.Tutorial_Prison);
			m_stageData = m_stage.Data;
			StageAssetData data = m_stageData;
			data.UseStageEnterCinematic = true;
			data.CinematicIsLinkedHUD = true;
			data.CinematicHUDAppearType = HUDCanvas.AppearTypes.Appear;
			data.CinematicDelayTime = 0.5f;
			data.CinematicTweenDuration = 0.5f;
			data.CinematicDuration = 1f;
			// The data is assigned back to the asset, so the stage started after this setup action
			// reads the cinematic settings.
			m_stage.Data = data;
		}

		/// <summary>
		/// The condition is checked before each frame, so a condition that already holds runs no
		/// frame. On timeout the loop just stops, so each caller's own asserts decide the result.
		/// </summary>
		private static void RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
			{
				EngineLoop.Frame();
			}
		}

		/// <summary>
		/// The key is down for exactly one frame and released after it, so the game sees one press
		/// rather than a held key.
		/// </summary>
		private static void Press(CommandNames command)
		{
			KeyCode key = (KeyCode)GameApp.data.input.GetInputDeviceControl(InputDevices.KeyBoard)[command].Key;
			Input.SetKey(key, true);
			EngineLoop.Frame();
			Input.SetKey(key, false);
		}

		/// <summary>
		/// Where the main camera shows a point on the screen, on the canvas plane.
		/// </summary>
		private static Vector3 ScreenPoint(Transform point)
		{
			// WorldToScreenPoint puts the depth from the camera in z. Zeroing it lets the result
			// equal the positions of UI objects on the canvas plane.
			Vector3 screen = XMainCamera.Instance.MyCamera.WorldToScreenPoint(point.position);
			screen.z = 0f;
			return screen;
		}
	}
}
