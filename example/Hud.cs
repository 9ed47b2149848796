// The host's part for the game's UI that Unity keeps in editor assets: the HUD of the GameMain scene (part of the scene
// file) and the UI prefabs the game spawns by name through ResourceManager and XFloatyTextManager (listed by Resources
// path in src/Resources/Assets/Prefab/PrefabAsset.json). Here they are put together in code from the game's own UI
// components, with the fields their inspector would hold. No art: images have no sprite and texts no font.
//
// Register() (called from Prefabs.Register, before the app's start loads PrefabAsset) registers the prefabs:
// - the bars that follow a character or a map object on the screen (UIProgressBar with its two sliders, value and
//   description texts, fader and UIFollowObject): UIMonsterHealthBar, UIEliteHealthBar, UIEliteBarrierBar,
//   UIPlayerBarrierBar, UIStagePortBar and UIAmmoProgressBar;
// - the groups over a character: UIStackGroup (a UIStackGauge for each core's stack, a UIStack for each other one) and
//   UIEliteStateGroup (a UIEliteAbility for each elite buff);
// - what follows a point: UICountdown, UIFollowText, UISpeechBubble (typing text), UIExclamation, UIInteraction
//   (command icon, text and its background);
// - the floaty texts: UIFloatyText (content), UIDamageFloatyText (number) and UICurrencyFloatyText (an amount with its
//   currency), each an XFloatyText with its guide (the look and motion of each font type) and auto despawn;
// - the HUD's pieces made from prefabs: UCMissionText (a line of HUDMission) and RiskLevelIcon (HUDStageRisk's icon).
// Build() puts in a scene what the GameMain scene holds for the UI: the canvases the game parents UI under (CanvasOrder
// IngameVFX, Ingame and HUD) and the HUD: HUDCanvas with its top panel (boss gauge, stage risk, stage port), bottom
// panel (player health and mana bars, revive icon, attack buttons, active core and gear, buff list), left panel
// (missions), right panel (currencies), the stage name intro and the game notice; and the stage's risk timer that drives
// the risk panel (StageTimer). BuildBattle() is the same for the
// tests' battle scene, which has no camera of its own: UI that follows the characters is placed through the main one.
using System;
using System.Collections.Generic;
using System.Reflection;
using ObmeRix.ProCamera;
using ObmeRix.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static class Hud
	{
		private const string FOLDER = "Prefabs/";
		private const string RISK_LEVEL_ICON = "RiskLevelIcon";

		// How far above the followed point (in pixels) the bars over characters sit.
		private static readonly Vector3 BarScreenOffset = new Vector3(0f, 60f, 0f);

		// The buffs an elite is given (EliteTraitData and EliteSkillData), one icon each in its state group.
		private static readonly BuffNames[] EliteBuffs =
		{
			BuffNames.EliteResistanceElectric, BuffNames.EliteResistanceIgnition, BuffNames.EliteResistanceFrozen,
			BuffNames.EliteSwiftness, BuffNames.EliteReinforcedArmor, BuffNames.EliteAcceleration,
			BuffNames.EliteUnstoppable, BuffNames.EliteBlink, BuffNames.EliteDeathDefianceCount
		};

		// The stacks of the cores (StackData), shown as gauges.
		private static readonly StackNames[] GaugeStacks = { StackNames.Electric, StackNames.Ignition, StackNames.Frozen };

		private static readonly CurrencyNames[] HudCurrencies =
		{
			CurrencyNames.Gem, CurrencyNames.Rose, CurrencyNames.Coin, CurrencyNames.Chip, CurrencyNames.Cube
		};

		/// <summary>
		/// Registers the UI prefabs under their PrefabAsset paths. A second call does nothing.
		/// </summary>
		public static void Register()
		{
			if (Resources.Load<GameObject>(FOLDER + "UIMonsterHealthBar") != null)
			{
				return;
			}

			RegisterPrefab(CreateFollowBar<UIProgressBar>("UIMonsterHealthBar", "m_useFadeIn", "m_useFadeOut",
				"m_useFadeOutDespawn", "m_useValueText"));
			UIEliteHealthBar eliteBar = CreateFollowBar<UIEliteHealthBar>("UIEliteHealthBar", "m_useFadeIn", "m_useFadeOut",
				"m_useFadeOutDespawn", "m_useValueText", "m_useLevelText");
			eliteBar.Icon = CreateImage(eliteBar.transform, "Icon");
			eliteBar.LevelTextPro = CreateText(eliteBar.transform, "Level");
			RegisterPrefab(eliteBar);
			RegisterPrefab(CreateFollowBar<UIProgressBar>("UIEliteBarrierBar", "m_useFadeIn", "m_useValueText"));
			RegisterPrefab(CreateFollowBar<UIProgressBar>("UIPlayerBarrierBar", "m_useFadeIn"));
			UIProgressBar portBar = CreateFollowBar<UIProgressBar>("UIStagePortBar", "m_useFadeIn", "m_useValueText",
				"m_useDescText");
			portBar.DescText = CreateText(portBar.transform, "Desc");
			portBar.DescImage = CreateImage(portBar.transform, "DescImage");
			portBar.ValueImage = CreateImage(portBar.transform, "ValueImage");
			RegisterPrefab(portBar);
			RegisterPrefab(CreateFollowBar<UIProgressBar>("UIAmmoProgressBar", "m_useFadeIn", "m_useFadeOut"));

			RegisterPrefab(CreateStackGroup());
			RegisterPrefab(CreateEliteStateGroup());

			RegisterPrefab(CreateFollowText<UICountdown>("UICountdown"));
			RegisterPrefab(CreateFollowText<UIFollowText>("UIFollowText"));
			RegisterPrefab(CreateSpeechBubble());
			UIExclamation exclamation = CreateRoot("UIExclamation").AddComponent<UIExclamation>();
			exclamation.gameObject.AddComponent<UIFollowObject>();
			CreateImage(exclamation.transform, "Mark");
			RegisterPrefab(exclamation);
			RegisterPrefab(CreateInteraction());

			RegisterPrefab(CreateFloatyText("UIFloatyText", true, false));
			RegisterPrefab(CreateFloatyText("UIDamageFloatyText", false, true));
			RegisterPrefab(CreateCurrencyFloatyText());

			RegisterPrefab(CreateMissionText());
			RegisterPrefab(CreateRiskLevelIcon());
			DetailsPanels.Register();
			Menus.RegisterItems();
		}

		/// <summary>
		/// The canvases and the HUD of the GameMain scene.
		/// </summary>
		public static void Build()
		{
			CreateCanvas("IngameVFXCanvas", CanvasOrderNames.IngameVFX);
			CreateCanvas("IngameCanvas", CanvasOrderNames.Ingame);
			GameObject root = CreateCanvas("HUDCanvas", CanvasOrderNames.HUD);
			root.SetActive(false);
			HUDCanvas canvas = root.AddComponent<HUDCanvas>();
			canvas.HUDRect = (RectTransform)root.transform;
			canvas.TweenDuration = 0.5f;

			// The panels sit where HUDCanvas shows them.
			canvas.TopHUD = CreatePanel(root.transform, "Top");
			canvas.TopHUD.anchoredPosition = new Vector2(0f, -50f);
			canvas.BossGaugeHUD = CreatePanel(canvas.TopHUD, "BossGauge");
			CreateBossBar(canvas.BossGaugeHUD);
			canvas.StageRiskHUD = CreatePanel(canvas.TopHUD, "StageRisk");
			canvas.StageRisk = CreateStageRisk(canvas.StageRiskHUD);
			canvas.StagePortHUD = CreatePanel(canvas.TopHUD, "StagePort");
			CreateStagePort(canvas.StagePortHUD);

			canvas.BottomHUD = CreatePanel(root.transform, "Bottom");
			canvas.PlayerGaugeHUD = CreatePanel(canvas.BottomHUD, "PlayerGauge");
			CreatePlayerBar<HUDPlayerHealthProgressBar>(canvas.PlayerGaugeHUD, "Health");
			CreatePlayerBar<HUDPlayerManaProgressBar>(canvas.PlayerGaugeHUD, "Mana");
			HUDPlayerReviveIcon revive = CreateUI("ReviveIcon", canvas.PlayerGaugeHUD).AddComponent<HUDPlayerReviveIcon>();
			revive.Mask = CreateImage(revive.transform, "Mask");
			revive.Icon = CreateImage(revive.transform, "Icon");
			canvas.PlayerAttackHUD = CreatePanel(canvas.BottomHUD, "PlayerAttack");
			CreateAttackButton(canvas.PlayerAttackHUD, HUDPlayerAttack.Types.Weapon);
			CreateAttackButton(canvas.PlayerAttackHUD, HUDPlayerAttack.Types.Skill);
			CreateAttackButton(canvas.PlayerAttackHUD, HUDPlayerAttack.Types.Dash);
			CreateAttackButton(canvas.PlayerAttackHUD, HUDPlayerAttack.Types.SubWeapon);
			CreateActiveCore(canvas.PlayerAttackHUD);
			CreateActiveGear(canvas.PlayerAttackHUD);
			CreateBuffList(canvas.BottomHUD);

			canvas.LeftHUD = CreatePanel(root.transform, "Left");
			canvas.MissionHUD = CreatePanel(canvas.LeftHUD, "Mission");
			canvas.MissionHUD.gameObject.AddComponent<HUDMission>();

			canvas.RightHUD = CreatePanel(root.transform, "Right");
			canvas.PlayerCurrency = CreatePanel(canvas.RightHUD, "Currency");
			HUDCurrency currency = canvas.PlayerCurrency.gameObject.AddComponent<HUDCurrency>();
			List<UCCurrency> currencies = (List<UCCurrency>)GetField(currency, "Currencies");
			foreach (CurrencyNames currencyName in HudCurrencies)
			{
				currencies.Add(CreateCurrency(canvas.PlayerCurrency, currencyName));
			}

			UIStageName stageName = CreateUI("StageName", root.transform).AddComponent<UIStageName>();
			stageName.Animator = stageName.gameObject.AddComponent<XAnimator>();
			Animator animator = stageName.GetComponent<Animator>();
			animator.AddState("Enable", 3f, false);
			SetField(stageName.Animator, "m_animator", animator);
			stageName.StageNameText = CreateText(stageName.transform, "Text");

			UIGameNotice notice = CreateUI("GameNotice", root.transform).AddComponent<UIGameNotice>();
			notice.Background = CreateImage(notice.transform, "Background");
			notice.NoticeText = CreateText(notice.transform, "Text");
			notice.BackgroundAddSize = new Vector2(40f, 20f);

			root.SetActive(true);

			GameObject timer = new GameObject("StageTimer");
			timer.SetActive(false);
			timer.AddComponent<StageTimer>().HUD = canvas.StageRisk;
			timer.SetActive(true);
		}

		/// <summary>
		/// Build() for the tests' battle scene, with the main camera it lacks.
		/// </summary>
		public static void BuildBattle()
		{
			GameObject cameraObject = new GameObject("MainCamera");
			cameraObject.SetActive(false);
			cameraObject.transform.position = new Vector3(0f, 0f, -10f);
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.orthographicSize = 9f;
			cameraObject.AddComponent<XMainCamera>().MyCamera = camera;
			cameraObject.SetActive(true);

			Build();
		}

		#region Prefabs

		private static void RegisterPrefab(Component prefab)
		{
			// Built inactive so no component woke up while it was put together; once registered it is an asset, and it
			// is saved active so its clones are.
			Resources.Register(FOLDER + prefab.name, prefab.gameObject);
			prefab.gameObject.SetActive(true);
		}

		private static GameObject CreateRoot(string name)
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			root.AddComponent<RectTransform>();
			return root;
		}

		/// <summary>
		/// A bar over a followed point; the flags named are the bar's inspector options that are on.
		/// </summary>
		private static T CreateFollowBar<T>(string name, params string[] options) where T : UIProgressBar
		{
			GameObject root = CreateRoot(name);
			root.AddComponent<UIFollowObject>().ScreenOffset = BarScreenOffset;
			T bar = CreateBar<T>(root);
			foreach (string option in options)
			{
				SetField(bar, option, true);
			}
			return bar;
		}

		private static UIStackGroup CreateStackGroup()
		{
			GameObject root = CreateRoot("UIStackGroup");
			root.AddComponent<UIFollowObject>().ScreenOffset = BarScreenOffset + new Vector3(0f, 30f, 0f);
			UIStackGroup group = root.AddComponent<UIStackGroup>();
			CreateStacks(root.transform);
			return group;
		}

		/// <summary>
		/// For each stack, the group's piece for it, found by the group when it wakes: a gauge for the cores' stacks
		/// (filled to the stack's maximum, with the time left draining), an icon with its count for the others.
		/// </summary>
		private static void CreateStacks(Transform parent)
		{
			for (StackNames stackName = StackNames.None + 1; stackName < StackNames.Max; stackName++)
			{
				GameObject stackObject = CreateUI(stackName.ToString(), parent);
				if (Array.IndexOf(GaugeStacks, stackName) >= 0)
				{
					UIStackGauge gauge = stackObject.AddComponent<UIStackGauge>();
					gauge.StackName = stackName;
					gauge.StackNameString = stackName.ToString();
					gauge.StackProgressBar = CreateBar<UIProgressBar>(CreateUI("Stack", stackObject.transform));
					gauge.TimeProgressBar = CreateBar<UIProgressBar>(CreateUI("Time", stackObject.transform));
					SetField(gauge.TimeProgressBar, "m_blockDespawn", true);
					continue;
				}

				UIStack stack = stackObject.AddComponent<UIStack>();
				stack.StackName = stackName;
				stack.StackNameString = stackName.ToString();
				stack.StackIcon = CreateImage(stack.transform, "Icon");
				stack.StackCountText = CreateText(stack.transform, "Count");
			}
		}

		private static UIEliteAbilityGroup CreateEliteStateGroup()
		{
			GameObject root = CreateRoot("UIEliteStateGroup");
			root.AddComponent<UIFollowObject>().ScreenOffset = BarScreenOffset + new Vector3(0f, 30f, 0f);
			UIEliteAbilityGroup group = root.AddComponent<UIEliteAbilityGroup>();
			group.Abilities = new UIEliteAbility[EliteBuffs.Length];
			for (int i = 0; i < EliteBuffs.Length; i++)
			{
				UIEliteAbility ability = CreateUI(EliteBuffs[i].ToString(), root.transform).AddComponent<UIEliteAbility>();
				ability.BuffName = EliteBuffs[i];
				ability.IconImage = ability.gameObject.AddComponent<Image>();
				group.Abilities[i] = ability;
			}
			return group;
		}

		private static T CreateFollowText<T>(string name) where T : UIFollowText
		{
			GameObject root = CreateRoot(name);
			T followText = root.AddComponent<T>();
			followText.Follow = root.AddComponent<UIFollowObject>();
			followText.Text = CreateText(root.transform, "Text");
			return followText;
		}

		private static UISpeechBubble CreateSpeechBubble()
		{
			UISpeechBubble bubble = CreateFollowText<UISpeechBubble>("UISpeechBubble");
			bubble.Follow.ScreenOffset = BarScreenOffset;
			bubble.TypingAnimator = bubble.gameObject.AddComponent<Animator>();
			bubble.TypingAnimator.AddState("Open", 0.3f, false);
			bubble.TypingAnimator.AddState("Close", 0.3f, false);

			GameObject typingObject = CreateUI("TypingText", bubble.transform);
			bubble.TypingText = typingObject.AddComponent<UITypingText>();
			bubble.TypingText.TextPro = typingObject.AddComponent<TextMeshProUGUI>();
			bubble.TypingText.BlockRefreshText = true;
			bubble.TypingText.WordsPerSecond = 30f;
			bubble.TypingText.DespawnDelayTime = 1f;
			bubble.TypingText.TypingTextBackground = CreateTextBackground(bubble.transform, bubble.TypingText);
			bubble.TypingText.InputIcon = CreateInputIcon(bubble.transform, CommandNames.Talk);
			return bubble;
		}

		private static UIInteraction CreateInteraction()
		{
			GameObject root = CreateRoot("UIInteraction");
			UIInteraction interaction = root.AddComponent<UIInteraction>();
			interaction.FollowObject = root.AddComponent<UIFollowObject>();
			interaction.Animator = root.AddComponent<Animator>();
			interaction.InputIcon = CreateInputIcon(root.transform, CommandNames.Interaction);
			interaction.Text = CreateText(root.transform, "Text");
			interaction.TextBackground = CreateTextBackground(root.transform, interaction.Text);
			return interaction;
		}

		/// <summary>
		/// A floaty text: it follows the point it is spawned for, and its "Rect" child carries the content or the
		/// number, moved by XFloatyTextManager; the guide gives the look and the motion of each font type.
		/// </summary>
		private static XFloatyText CreateFloatyText(string name, bool content, bool number)
		{
			GameObject root = CreateRoot(name);
			XFloatyText floatyText = root.AddComponent<XFloatyText>();
			floatyText.FollowObject = root.AddComponent<UIFollowObject>();
			floatyText.AutoDespawn = root.AddComponent<AutoDespawn>();
			floatyText.Guide = root.AddComponent<XFloatyTextGuide>();
			floatyText.Guide.Infos = CreateFloatyInfos();
			floatyText.Rect = CreateUI("Rect", root.transform).transform;
			if (content)
			{
				floatyText.ContentText = CreateText(floatyText.Rect, "Content");
				floatyText.ContentBackground = CreateTextBackground(floatyText.Rect, floatyText.ContentText);
			}
			if (number)
			{
				floatyText.NumberText = CreateText(floatyText.Rect, "Number");
				floatyText.CriticalIcon = CreateImage(floatyText.Rect, "CriticalIcon");
			}
			return floatyText;
		}

		/// <summary>
		/// The amount gained with its currency's icon; the amount is the floaty text's content.
		/// </summary>
		private static XFloatyText CreateCurrencyFloatyText()
		{
			XFloatyText floatyText = CreateFloatyText("UICurrencyFloatyText", false, false);
			UCCurrency currency = floatyText.gameObject.AddComponent<UCCurrency>();
			currency.IsNotPlayerCurrency = true;
			currency.Icon = CreateImage(floatyText.Rect, "Icon");
			currency.Text = CreateText(floatyText.Rect, "Amount");
			floatyText.ContentText = currency.Text;
			return floatyText;
		}

		private static XFloatyTextInfo[] CreateFloatyInfos()
		{
			return new XFloatyTextInfo[]
			{
				CreateFloatyInfo(XFloatyText.FontTypes.Content, 28, Color.white, Vector2.zero),
				CreateFloatyInfo(XFloatyText.FontTypes.Damage, 36, Color.white, new Vector2(20f, 10f)),
				CreateFloatyInfo(XFloatyText.FontTypes.ElectricDamage, 36, "5FD7FF".HexToColor(), new Vector2(20f, 10f)),
				CreateFloatyInfo(XFloatyText.FontTypes.IgnitionDamage, 36, "FF8A2B".HexToColor(), new Vector2(20f, 10f)),
				CreateFloatyInfo(XFloatyText.FontTypes.FrozenDamage, 36, "9BD8FF".HexToColor(), new Vector2(20f, 10f)),
				CreateFloatyInfo(XFloatyText.FontTypes.CriticalDamage, 44, Color.yellow, new Vector2(20f, 10f)),
				CreateFloatyInfo(XFloatyText.FontTypes.Execution, 48, Color.red, Vector2.zero),
				CreateFloatyInfo(XFloatyText.FontTypes.Barrier, 32, Color.gray, new Vector2(20f, 10f)),
				CreateFloatyInfo(XFloatyText.FontTypes.Heal, 32, Color.green, Vector2.zero),
				CreateFloatyInfo(XFloatyText.FontTypes.Bleeding, 32, "C0182B".HexToColor(), new Vector2(20f, 10f)),
				CreateFloatyInfo(XFloatyText.FontTypes.Poisoning, 32, "9B4DCA".HexToColor(), new Vector2(20f, 10f)),
				CreateFloatyInfo(XFloatyText.FontTypes.Mana, 32, "0078FF".HexToColor(), Vector2.zero),
			};
		}

		/// <summary>
		/// Shows above the point, holds a moment, then rises while it fades out.
		/// </summary>
		private static XFloatyTextInfo CreateFloatyInfo(XFloatyText.FontTypes fontType, int fontSize, Color color,
			Vector2 randomArea)
		{
			XFloatyTextInfo info = new XFloatyTextInfo();
			info.FontType = fontType;
			info.FontSize = fontSize;
			info.FontColor = color;
			info.Offset = new Vector2(0f, 40f);
			info.RandomArea = randomArea;
			info.Velocity = new Vector2(0f, 60f);
			info.MoveWaitTime = 0.2f;
			info.FadeOutDelayTime = 0.3f;
			info.FadeOutDuration = 0.8f;
			return info;
		}

		private static UCMissionText CreateMissionText()
		{
			GameObject root = CreateRoot("UCMissionText");
			UCMissionText missionText = root.AddComponent<UCMissionText>();
			missionText.Text = CreateText(root.transform, "Text");
			missionText.CheckImage = CreateImage(root.transform, "Check");
			missionText.CheckAnimator = missionText.CheckImage.gameObject.AddComponent<Animator>();
			missionText.CheckAnimator.AddParameter("Success", AnimatorControllerParameterType.Trigger);
			return missionText;
		}

		private static RiskLevelIcon CreateRiskLevelIcon()
		{
			GameObject root = CreateRoot(RISK_LEVEL_ICON);
			RiskLevelIcon icon = root.AddComponent<RiskLevelIcon>();
			icon.ActiveImage = CreateImage(root.transform, "Active");
			icon.DeactiveImage = CreateImage(root.transform, "Deactive");
			icon.EffectImage = CreateImage(root.transform, "Effect");
			icon.Text = CreateText(root.transform, "Number");
			return icon;
		}

		#endregion Prefabs

		#region HUD

		/// <summary>
		/// A canvas the game parents UI under, found through CanvasManager by its order.
		/// </summary>
		private static GameObject CreateCanvas(string name, CanvasOrderNames orderName)
		{
			GameObject canvas = CreateRoot(name);
			canvas.AddComponent<CanvasScaler>();
			canvas.AddComponent<CanvasOrder>().OrderName = orderName;
			canvas.SetActive(true);
			return canvas;
		}

		private static RectTransform CreatePanel(Transform parent, string name)
		{
			return (RectTransform)CreateUI(name, parent).transform;
		}

		private static void CreateBossBar(Transform parent)
		{
			GameObject barObject = CreateUI("BossHealthBar", parent);
			HUDBossHealthProgressBar bar = CreateBar<HUDBossHealthProgressBar>(barObject);
			SetField(bar, "m_useFadeIn", true);
			SetField(bar, "m_useValueText", true);
			SetField(bar, "m_blockDespawn", true);
			bar.NameText = CreateText(barObject.transform, "Name");
			bar.stackGroup = CreateUI("StackGroup", barObject.transform).AddComponent<UIStackGroup>();
			CreateStacks(bar.stackGroup.transform);
		}

		private static HUDStageRisk CreateStageRisk(Transform parent)
		{
			GameObject riskObject = CreateUI("HUDStageRisk", parent);
			HUDStageRisk risk = riskObject.AddComponent<HUDStageRisk>();
			risk.Rect = riskObject.transform;
			risk.Fader = riskObject.AddComponent<UICanvasGroupFader>();
			risk.GameElapsedTimeText = CreateText(riskObject.transform, "ElapsedTime");
			risk.DifficultyText = CreateText(riskObject.transform, "Difficulty");
			risk.StageNameText = CreateText(riskObject.transform, "StageName");
			risk.RiskLevelSlider = CreateSlider(riskObject.transform, "RiskLevel");
			GameObject appearRate = CreateUI("AppearRate", riskObject.transform);
			risk.AppearRateProgressbar = CreateBar<UIProgressBar>(appearRate);
			SetField(risk.AppearRateProgressbar, "m_blockDespawn", true);
			risk.RiskLevelIconGroup = CreateUI("RiskLevelIcons", riskObject.transform).transform;
			risk.IconPrefab = Resources.Load<GameObject>(FOLDER + RISK_LEVEL_ICON);
			return risk;
		}

		private static void CreateStagePort(Transform parent)
		{
			GameObject portObject = CreateUI("HUDStagePort", parent);
			HUDStagePort port = portObject.AddComponent<HUDStagePort>();
			port.Fader = portObject.AddComponent<UICanvasGroupFader>();
			port.LastTimeBackgroundImage = CreateImage(portObject.transform, "LastTimeBackground");
			port.LastTimeText = CreateText(portObject.transform, "LastTime");
			port.FailedText = CreateText(portObject.transform, "Failed");
			port.CollectValueText = CreateText(portObject.transform, "CollectValue");
			port.CollectCurrencyImage = CreateImage(portObject.transform, "CollectCurrency");
		}

		/// <summary>
		/// The player's health or mana gauge: "current / max", never despawned.
		/// </summary>
		private static void CreatePlayerBar<T>(Transform parent, string name) where T : UIProgressBar
		{
			GameObject barObject = CreateUI(name, parent);
			T bar = CreateBar<T>(barObject);
			bar.SlashTextPro = CreateText(barObject.transform, "Slash");
			bar.MaxValueTextPro = CreateText(barObject.transform, "MaxValue");
			SetField(bar, "m_useValueText", true);
			SetField(bar, "m_blockDespawn", true);
		}

		private static void CreateAttackButton(Transform parent, HUDPlayerAttack.Types type)
		{
			GameObject buttonObject = CreateUI(type.ToString(), parent);
			HUDPlayerAttack button = buttonObject.AddComponent<HUDPlayerAttack>();
			button.Type = type;
			button.IconImage = CreateImage(buttonObject.transform, "Icon");
			button.IconEffectImage = CreateImage(buttonObject.transform, "IconEffect");
			button.CoverImage = CreateImage(buttonObject.transform, "Cover");
			button.FrameImage = CreateImage(buttonObject.transform, "Frame");
			button.LevelGroup = CreateUI("Level", buttonObject.transform);
			button.LevelFrameImage = CreateImage(button.LevelGroup.transform, "Frame");
			button.LevelText = CreateText(button.LevelGroup.transform, "Text");
			button.ManaCostText = CreateText(buttonObject.transform, "ManaCost");
			button.CooldownProgressbar = CreateCooldownBar(buttonObject.transform);
		}

		private static void CreateActiveCore(Transform parent)
		{
			GameObject coreObject = CreateUI("ActiveCore", parent);
			HUDPlayerActiveCore core = coreObject.AddComponent<HUDPlayerActiveCore>();
			core.IconImage = CreateImage(coreObject.transform, "Icon");
			core.IconEffectImage = CreateImage(coreObject.transform, "IconEffect");
			core.CoverImage = CreateImage(coreObject.transform, "Cover");
			core.FrameImage = CreateImage(coreObject.transform, "Frame");
			core.LevelGroup = CreateUI("Level", coreObject.transform);
			core.LevelFrameImage = CreateImage(core.LevelGroup.transform, "Frame");
			core.LevelText = CreateText(core.LevelGroup.transform, "Text");
			core.ManaCostText = CreateText(coreObject.transform, "ManaCost");
			core.CooldownProgressbar = CreateCooldownBar(coreObject.transform);
			core.InputIcon = CreateInputIcon(coreObject.transform, CommandNames.ActiveCore);
		}

		private static void CreateActiveGear(Transform parent)
		{
			GameObject gearObject = CreateUI("ActiveGear", parent);
			HUDPlayerActiveGear gear = gearObject.AddComponent<HUDPlayerActiveGear>();
			gear.IconImage = CreateImage(gearObject.transform, "Icon");
			gear.IconEffectImage = CreateImage(gearObject.transform, "IconEffect");
			gear.CoverImage = CreateImage(gearObject.transform, "Cover");
			gear.FrameImage = CreateImage(gearObject.transform, "Frame");
			gear.CooldownProgressbar = CreateCooldownBar(gearObject.transform);
			gear.InputIcon = CreateInputIcon(gearObject.transform, CommandNames.ActiveGear);
		}

		private static UICooldownProgressBar CreateCooldownBar(Transform parent)
		{
			GameObject barObject = CreateUI("Cooldown", parent);
			UICooldownProgressBar bar = barObject.AddComponent<UICooldownProgressBar>();
			bar.SliderProgress = CreateSlider(barObject.transform, "Slider");
			bar.CooldownIconImage = CreateImage(barObject.transform, "Icon");
			bar.LastTimeText = CreateText(barObject.transform, "LastTime");
			bar.CountText = CreateText(barObject.transform, "Count");
			bar.CountAndMaxText = CreateText(barObject.transform, "CountAndMax");
			return bar;
		}

		/// <summary>
		/// The buff list: the first four slots always show; the toggle plays the animator's "Show" or "Hide",
		/// whose clips show or hide the others.
		/// </summary>
		private static void CreateBuffList(Transform parent)
		{
			GameObject listObject = CreateUI("BuffList", parent);
			Animator animator = listObject.AddComponent<Animator>();
			animator.AddState("Show", 0.3f, false);
			animator.AddState("Hide", 0.3f, false);
			AnimatorClipPlayer clips = listObject.AddComponent<AnimatorClipPlayer>();
			clips.DefaultState = null;
			clips.ExitState = null;
			clips.AddEvent("Show", 0f, "ShowAllBuffItems");
			clips.AddEvent("Hide", 1f, "HideAllBuffItems");
			HUDBuffManager manager = listObject.AddComponent<HUDBuffManager>();
			SetField(manager, "m_animator", animator);
			SetField(manager, "m_overlay", CreateUI("Overlay", listObject.transform).AddComponent<Image>());
			SetField(manager, "m_showToggle", CreateUI("Toggle", listObject.transform).AddComponent<Toggle>());
			for (int i = 0; i < 8; i++)
			{
				GameObject itemObject = CreateUI("BuffItem" + i, listObject.transform);
				HUDBuffItem item = itemObject.AddComponent<HUDBuffItem>();
				item.Index = i;
				item.BuffIconImage = itemObject.AddComponent<Image>();
				item.ImageGrayScale = itemObject.AddComponent<_2dxFX_GrayScale>();
				item.CoverIconImage = CreateUI("Cover", itemObject.transform).AddComponent<Image>();
				item.CoreSymbolIconImage = CreateUI("CoreSymbol", itemObject.transform).AddComponent<Image>();
				item.LevelText = CreateUI("Level", itemObject.transform).AddComponent<TextMeshProUGUI>();
			}
		}

		private static UCCurrency CreateCurrency(Transform parent, CurrencyNames currencyName)
		{
			UCCurrency currency = CreateUI(currencyName.ToString(), parent).AddComponent<UCCurrency>();
			currency.Name = currencyName;
			currency.Icon = CreateImage(currency.transform, "Icon");
			currency.Text = CreateText(currency.transform, "Text");
			currency.TextBackground = CreateTextBackground(currency.transform, currency.Text);
			return currency;
		}

		#endregion HUD

		#region Widgets

		private static GameObject CreateUI(string name, Transform parent)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent, false);
			child.AddComponent<RectTransform>();
			return child;
		}

		/// <summary>
		/// What every progress bar holds: the trailing back slider, the front slider, the flash of the old fill, the
		/// value text and the fader of its canvas group.
		/// </summary>
		private static T CreateBar<T>(GameObject barObject) where T : UIProgressBar
		{
			T bar = barObject.AddComponent<T>();
			bar.canvasGroupFader = barObject.AddComponent<UICanvasGroupFader>();
			bar.sliderProgressBack = CreateSlider(barObject.transform, "Back");
			bar.sliderProgress = CreateSlider(barObject.transform, "Front");
			bar.FrontFill = CreateImage(barObject.transform, "FrontFill");
			bar.ValueTextPro = CreateText(barObject.transform, "Value");
			return bar;
		}

		private static Slider CreateSlider(Transform parent, string name)
		{
			GameObject sliderObject = CreateUI(name, parent);
			Slider slider = sliderObject.AddComponent<Slider>();
			GameObject fill = CreateUI("Fill", sliderObject.transform);
			fill.AddComponent<Image>();
			slider.fillRect = (RectTransform)fill.transform;
			return slider;
		}

		private static UCBaseText CreateText(Transform parent, string name)
		{
			GameObject textObject = CreateUI(name, parent);
			UCBaseText text = textObject.AddComponent<UCBaseText>();
			text.TextPro = textObject.AddComponent<TextMeshProUGUI>();
			return text;
		}

		private static UCBaseImage CreateImage(Transform parent, string name)
		{
			GameObject imageObject = CreateUI(name, parent);
			UCBaseImage image = imageObject.AddComponent<UCBaseImage>();
			image.Image = imageObject.GetComponent<Image>();
			return image;
		}

		private static UIInputIcon CreateInputIcon(Transform parent, CommandNames commandName)
		{
			GameObject iconObject = CreateUI("InputIcon", parent);
			UIInputIcon icon = iconObject.AddComponent<UIInputIcon>();
			icon.Image = iconObject.GetComponent<Image>();
			icon.CommandName = commandName;
			icon.CommandNameString = commandName.ToString();
			return icon;
		}

		private static UITextBackground CreateTextBackground(Transform parent, UCBaseText text)
		{
			UITextBackground background = CreateUI("TextBackground", parent).AddComponent<UITextBackground>();
			background.Text = text;
			background.Background = CreateImage(background.transform, "Image");
			background.AddWidth = 20f;
			background.AddHeight = 10f;
			return background;
		}

		private static void SetField(object target, string name, object value)
		{
			FindField(target, name).SetValue(target, value);
		}

		private static object GetField(object target, string name)
		{
			return FindField(target, name).GetValue(target);
		}

		/// <summary>
		/// An inspector field that the class keeps non-public, declared on it or a base class.
		/// </summary>
		private static FieldInfo FindField(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field != null)
				{
					return field;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		#endregion Widgets
	}
}
