// The host's part for the menus: in Unity the title menu and the dialogs are objects of the scene files, wired in the
// editor. Here they are put together in code from the game's own components, with the fields a scene would set
// (serialized protected fields through SetSerialized, as the scene file would fill them). A dialog registers itself
// with DialogManager when it wakes and hides until it is opened. Art is not shipped: images and texts hold no sprite
// or font.
//
// BuildTitleScene() is the "GameTitle" scene: its controller, the input (keyboard and pads), the HUD with the title menu (start,
// setting, language, quit) and the dialogs the title opens: the save slot picker (start) and the setting dialog with
// its panels (sound and options, key bindings, language, display). The title's dialogs do not stop time.
// BuildGameMainDialogs() is what the "GameMain" scene holds for the dialogs: the event system that opens the pause
// dialog and the menu on their keys, the pause dialog (setting, key bindings, display, language, give up, title), the
// menu (stats, cores, gears, health and mana), and the dialogs the stages' map objects and people open: the risk
// level hack, the assault level pages, the blueprint, the researcher's lines, the core pick of a core showcase, the
// weapon enhances (outside and in the armory) and the weapon passives. These stop time with the scene's time manager,
// except those that go on beside their owner and close a moment after the choice (risk level, armory enhance,
// researcher).
//
// Not built here: the trade and cooking dialogs (Shops.cs, Npcs.cs) and the affinity, trait and unlock-enhance dialogs
// (StageNpcsAndDialogs.cs).
using System.Collections.Generic;
using System.Reflection;
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static partial class Menus
	{
		/// <summary>
		/// The resolutions the display panel offers.
		/// </summary>
		private static readonly int[,] Resolutions = { { 1280, 720 }, { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 } };

		/// <summary>
		/// The commands the key binding panel lists for the keyboard and for a pad.
		/// </summary>
		private static readonly CommandNames[] KeyboardCommands =
		{
			CommandNames.Jump, CommandNames.Attack, CommandNames.Dash, CommandNames.Skill, CommandNames.SubWeapon,
			CommandNames.Interaction, CommandNames.Reload, CommandNames.ActiveGear, CommandNames.ActiveCore,
			CommandNames.DirectionUp, CommandNames.DirectionDown, CommandNames.DirectionLeft, CommandNames.DirectionRight,
		};

		private static readonly CommandNames[] JoystickCommands =
		{
			CommandNames.Jump, CommandNames.Attack, CommandNames.Dash, CommandNames.Skill, CommandNames.SubWeapon,
			CommandNames.Interaction, CommandNames.Reload, CommandNames.ActiveGear, CommandNames.ActiveCore,
		};

		/// <summary>
		/// The title scene.
		/// </summary>
		public static void BuildTitleScene()
		{
			GameTitleScene scene = new GameObject("GameTitleScene").AddComponent<GameTitleScene>();
			Pads.BuildInputSystem();

			// Built inactive so the fields are set before anything wakes, as a scene file would have them.
			GameObject hudObject = new GameObject("HUDTitleScene");
			hudObject.SetActive(false);
			HUDTitleScene hud = hudObject.AddComponent<HUDTitleScene>();
			hud.Scene = scene;
			hud.ToggleGroup = CreateToggleGroup(hudObject, "Menu", false, new string[] { "Start", "Setting", "Language", "Quit" },
				hud.OpenDialogSelectSaveSlot, hud.OpenDialogSetting, hud.ChangeLanguage, hud.GameQuit);
			// Choosing a language leaves the menu ready for the next choice.
			SetSerialized(hud.ToggleGroup.transform.GetChild(2).GetComponent<UIToggle>(), "m_useForceDecide", true);

			DialogSelectSaveSlot saveSlot = CreateDialog<DialogSelectSaveSlot>(hudObject, true);
			GameObject card = CreateChild(saveSlot.gameObject, "Slot");
			UCSelectSaveSlotCard slotCard = card.AddComponent<UCSelectSaveSlotCard>();
			slotCard.LevelText = CreateText<UCBaseText>(card, "Level");
			slotCard.EmptyText = CreateText<UCBaseText>(card, "Empty");
			slotCard.LocationText = CreateText<UCBaseText>(card, "Location");
			slotCard.DifficultyText = CreateText<UCBaseText>(card, "Difficulty");
			slotCard.PlayTimeText = CreateText<UCBaseText>(card, "PlayTime");
			slotCard.LastSaveTimeText = CreateText<UCBaseText>(card, "LastSaveTime");
			slotCard.SelectedImage = CreateImage(card, "Selected");
			slotCard.DecidedImage = CreateImage(card, "Decided");
			// The game keeps one saved game.
			saveSlot.Cards = new UCSelectSaveSlotCard[] { slotCard };
			saveSlot.MaxIndex = 0;

			DialogSetting setting = CreateDialog<DialogSetting>(hudObject, true);
			setting.ToggleGroup = CreateToggleGroup(setting.gameObject, "Menu", false,
				new string[] { "Setting", "Input", "Language", "Display" }, setting.ActivateSettingControl,
				setting.ActivateInputControl, setting.ActivateLanguage, setting.ActivateDisplay);
			setting.SettingControl = CreateSettingControl(setting);
			setting.InputControl = CreateInputControl(setting);
			setting.LanguageControl = CreateLanguageControl(setting);
			setting.DisplayControl = CreateDisplayControl(setting);

			hudObject.SetActive(true);
		}

		/// <summary>
		/// The dialogs of the main scene.
		/// </summary>
		public static void BuildGameMainDialogs()
		{
			// The project's script execution order: the pause dialog reads the keys before the event system, so that
			// the cancel key that closes one of its panels is spent there and does not close the whole pause too.
			EngineLoop.SetExecutionOrder(typeof(DialogPause), -100);
			GameObject canvas = new GameObject("DialogCanvas");
			canvas.SetActive(false);
			canvas.AddComponent<DialogEventSystem>();

			DialogPause pause = CreateDialog<DialogPause>(canvas, false);
			pause.ToggleGroup = CreateToggleGroup(pause.gameObject, "Menu", false,
				new string[] { "Setting", "Input", "Display", "Language", "GiveUp", "Title" }, pause.ActivateSettingControl,
				pause.ActivateInputControl, pause.ActivateDisplayControl, pause.ChangeLanguage, pause.GameGiveUp,
				pause.GameQuit);
			SetSerialized(pause.ToggleGroup.transform.GetChild(3).GetComponent<UIToggle>(), "m_useForceDecide", true);
			pause.SettingControl = CreateSettingControl(pause);
			pause.InputControl = CreateInputControl(pause);
			pause.DisplayControl = CreateDisplayControl(pause);

			CreateMenu(canvas);
			CreateRiskLevel(canvas);
			CreateDifficulty(canvas);
			CreateDialog<DialogBluePrint>(canvas, false);
			// The researcher's lines type while the game goes on.
			DialogResearcher researcher = CreateDialog<DialogResearcher>(canvas, true);
			researcher.TypingText = CreateText<UITypingText>(researcher.gameObject, "Text");
			researcher.TypingText.WordsPerSecond = 20f;
			CreateSelectCore(canvas);
			DialogSelectWeaponEnhance selectEnhance = CreateDialog<DialogSelectWeaponEnhance>(canvas, false);
			selectEnhance.MyCurrency = CreateCurrency(selectEnhance.gameObject, "MyChip", CurrencyNames.Chip, false);
			CreateWeaponEnhanceCards(selectEnhance, selectEnhance.WeaponEnhanceCandidates);
			DialogStartWeaponEnhance startEnhance = CreateDialog<DialogStartWeaponEnhance>(canvas, true);
			startEnhance.MyCurrency = CreateCurrency(startEnhance.gameObject, "MyBronzeStar", CurrencyNames.BronzeStar, false);
			CreateWeaponEnhanceCards(startEnhance, startEnhance.WeaponEnhanceCandidates);
			CreateSelectWeaponPassive(canvas);
			CreateNpcDialogs(canvas);

			canvas.SetActive(true);
		}

		private static T CreateDialog<T>(GameObject parent, bool blockStopTimer) where T : XDialog
		{
			T dialog = CreateChild(parent, typeof(T).Name).AddComponent<T>();
			dialog.IsBlockStopTimer = blockStopTimer;
			return dialog;
		}

		/// <summary>
		/// A toggle group with one toggle a choice, in order; deciding a toggle calls its action. With forceDecide every
		/// toggle can be decided again at once.
		/// </summary>
		private static UIToggleGroup CreateToggleGroup(GameObject parent, string name, bool forceDecide, string[] names,
			params UnityAction[] actions)
		{
			GameObject groupObject = CreateChild(parent, name);
			// Switching off is allowed so the group shows its first choice when it starts.
			groupObject.AddComponent<ToggleGroup>().allowSwitchOff = true;
			UIToggleGroup group = groupObject.AddComponent<UIToggleGroup>();

			UIToggleGroupDicideCallback[] callbacks = new UIToggleGroupDicideCallback[actions.Length];
			for (int i = 0; i < actions.Length; i++)
			{
				GameObject toggleObject = CreateChild(groupObject, names[i]);
				toggleObject.AddComponent<Toggle>();
				UIToggle toggle = toggleObject.AddComponent<UIToggle>();
				toggle.Index = i;
				SetSerialized(toggle, "m_useForceDecide", forceDecide);
				SetSerialized(toggle, "m_focus", CreateImage(toggleObject, "Focus"));

				callbacks[i] = new UIToggleGroupDicideCallback();
				callbacks[i].AddListener(actions[i]);
			}
			SetSerialized(group, "m_dicideCallback", callbacks);
			return group;
		}

		/// <summary>
		/// The sound and option panel: the three volumes first (left and right change them), then the options, then
		/// the reset row.
		/// </summary>
		private static UCSettingControl CreateSettingControl(XDialog dialog)
		{
			UCSettingControl control = CreateChild(dialog.gameObject, "SettingControl").AddComponent<UCSettingControl>();
			control.DialogParent = dialog;
			control.Rect = CreateChild(control.gameObject, "Rect");

			AudioTypes[] audioTypes = { AudioTypes.Master, AudioTypes.Music, AudioTypes.SFX };
			control.SettingSounds = new UCSettingSound[audioTypes.Length];
			for (int i = 0; i < audioTypes.Length; i++)
			{
				GameObject soundObject = CreateChild(control.Rect, audioTypes[i] + "Volume");
				UCSettingSound sound = soundObject.AddComponent<UCSettingSound>();
				sound.AudioType = audioTypes[i];
				sound.Focus = CreateImage(soundObject, "Focus");
				sound.ProgressBar = CreateChild(soundObject, "ProgressBar").AddComponent<UIProgressBar>();
				sound.ProgressBar.sliderProgress = CreateChild(sound.ProgressBar.gameObject, "Slider").AddComponent<Slider>();
				control.SettingSounds[i] = sound;
			}

			UCSettingOption.Options[] optionTypes = { UCSettingOption.Options.Vibration, UCSettingOption.Options.CameraShake,
				UCSettingOption.Options.DamageText, UCSettingOption.Options.EasyMode };
			control.SettingOptions = new UCSettingOption[optionTypes.Length];
			for (int i = 0; i < optionTypes.Length; i++)
			{
				GameObject optionObject = CreateChild(control.Rect, optionTypes[i].ToString());
				UCSettingOption option = optionObject.AddComponent<UCSettingOption>();
				option.Option = optionTypes[i];
				option.SettingControl = control;
				option.Focus = CreateImage(optionObject, "Focus");
				option.SelectedImage = CreateImage(optionObject, "Selected");
				control.SettingOptions[i] = option;
			}

			GameObject initializerObject = CreateChild(control.Rect, "Initializer");
			control.SettingInitializer = initializerObject.AddComponent<UCSettingInitializer>();
			control.SettingInitializer.SettingControl = control;
			control.SettingInitializer.Focus = CreateImage(initializerObject, "Focus");

			control.Items = control.Rect.GetComponentsInChildren<UCSettingControlItem>(true);
			return control;
		}

		/// <summary>
		/// The key binding panel: a row a command (as many as the longer command list) with the command's name, the
		/// up-to-jump option, then the reset row.
		/// </summary>
		private static UCInputControl CreateInputControl(XDialog dialog)
		{
			UCInputControl control = CreateChild(dialog.gameObject, "InputControl").AddComponent<UCInputControl>();
			control.DialogParent = dialog;
			control.Rect = CreateChild(control.gameObject, "Rect");
			control.KeyboardCommands = KeyboardCommands;
			control.JoystickCommands = JoystickCommands;

			control.KeybindsItems = new UCKeybindsItem[KeyboardCommands.Length];
			for (int i = 0; i < control.KeybindsItems.Length; i++)
			{
				GameObject itemObject = CreateChild(control.Rect, "Keybinds" + i);
				UCKeybindsItem item = itemObject.AddComponent<UCKeybindsItem>();
				item.Focus = CreateImage(itemObject, "Focus");
				item.Question = CreateImage(itemObject, "Question");
				item.CommandText = CreateText<UCBaseText>(itemObject, "Command");
				control.KeybindsItems[i] = item;
			}

			GameObject optionObject = CreateChild(control.Rect, "JumpOnDirectionUp");
			control.KeybindsOption = optionObject.AddComponent<UCKeybindsOption>();
			control.KeybindsOption.InputControl = control;
			control.KeybindsOption.Focus = CreateImage(optionObject, "Focus");
			control.KeybindsOption.Decided = CreateImage(optionObject, "Decided");

			GameObject initializerObject = CreateChild(control.Rect, "Initializer");
			control.KeybindsInitializer = initializerObject.AddComponent<UCKeybindsInitializer>();
			control.KeybindsInitializer.InputControl = control;
			control.KeybindsInitializer.Focus = CreateImage(initializerObject, "Focus");

			control.Items = control.Rect.GetComponentsInChildren<UCInputControlItem>(true);
			return control;
		}

		/// <summary>
		/// The language panel: a toggle a language, in the order of GameLanguages.
		/// </summary>
		private static UCLanguageControl CreateLanguageControl(XDialog dialog)
		{
			UCLanguageControl control = CreateChild(dialog.gameObject, "LanguageControl").AddComponent<UCLanguageControl>();
			control.DialogParent = dialog;
			control.Rect = CreateChild(control.gameObject, "Rect");
			control.ToggleGroup = CreateToggleGroup(control.Rect, "Languages", true,
				new string[] { "English", "Korean", "Japanese", "ChineseSimplified", "ChineseTraditional", "Russian", "German" },
				control.ChangeLanguageEnglish, control.ChangeLanguageKorean, control.ChangeLanguageJapanese,
				control.ChangeLanguageChineseSimplified, control.ChangeLanguageChineseTraditional,
				control.ChangeLanguageRussian, control.ChangeLanguageGerman);
			return control;
		}

		/// <summary>
		/// The display panel: full screen, borderless and vertical sync, then a toggle a resolution.
		/// </summary>
		private static UCDisplayControl CreateDisplayControl(XDialog dialog)
		{
			UCDisplayControl control = CreateChild(dialog.gameObject, "DisplayControl").AddComponent<UCDisplayControl>();
			control.DialogParent = dialog;
			control.Rect = CreateChild(control.gameObject, "Rect");

			UCDisplayOption.Types[] types = { UCDisplayOption.Types.FullScreen, UCDisplayOption.Types.Borderless,
				UCDisplayOption.Types.VSync };
			control.Items = new UCDisplayControlItem[types.Length];
			for (int i = 0; i < types.Length; i++)
			{
				GameObject optionObject = CreateChild(control.Rect, types[i].ToString());
				UCDisplayOption option = optionObject.AddComponent<UCDisplayOption>();
				option.Type = types[i];
				option.Index = i;
				option.Focus = CreateImage(optionObject, "Focus");
				option.Selected = CreateImage(optionObject, "Selected");
				control.Items[i] = option;
			}

			int count = Resolutions.GetLength(0);
			control.ResolutionOptions = new XResolution[count];
			string[] names = new string[count];
			UnityAction[] actions = new UnityAction[count];
			for (int i = 0; i < count; i++)
			{
				control.ResolutionOptions[i] = new XResolution { ScreenWidth = Resolutions[i, 0], ScreenHeight = Resolutions[i, 1] };
				names[i] = Resolutions[i, 0] + "x" + Resolutions[i, 1];
				int toggleIndex = i;
				actions[i] = () => control.DecideResolution(toggleIndex);
			}
			control.ToggleGroup = CreateToggleGroup(control.Rect, "Resolutions", true, names, actions);
			return control;
		}

		/// <summary>
		/// The menu: the player's stats, the core and gear lists (two rows) and the health and mana bars.
		/// </summary>
		private static void CreateMenu(GameObject canvas)
		{
			DialogMenu menu = CreateDialog<DialogMenu>(canvas, false);
			menu.Rect = menu.transform;
			menu.SelectedImages = new Image[]
			{
				CreateImage(menu.gameObject, "CoreRow").Image, CreateImage(menu.gameObject, "GearRow").Image
			};

			StatNames[] stats = { StatNames.AttackDamage, StatNames.SkillDamage, StatNames.CriticalTotalChance,
				StatNames.CriticalTotalDamage, StatNames.AdditionalDashCount };
			menu.StatTexts = new UCStatText[stats.Length * 2];
			for (int i = 0; i < stats.Length; i++)
			{
				menu.StatTexts[i * 2] = CreateStatText(menu.gameObject, stats[i], UCStatText.Types.Title);
				menu.StatTexts[i * 2 + 1] = CreateStatText(menu.gameObject, stats[i], UCStatText.Types.Value);
			}

			menu.CoreItemScrollView = CreateScrollView<UCCoreItemScrollView>(menu, "Cores");
			menu.GearItemScrollView = CreateScrollView<UCGearItemScrollView>(menu, "Gears");
			menu.CoreItemScrollView.CoreItemDesc = CreateCoreItemDesc(menu.gameObject);
			menu.GearItemScrollView.GearItemDesc = CreateGearItemDesc(menu.gameObject);
			menu.HPProgressBar = CreateProgressBar(menu.gameObject, "HP");
			menu.MPProgressBar = CreateProgressBar(menu.gameObject, "MP");
		}

		/// <summary>
		/// The risk level hack: the current and the reduced level, the arrows, the amount and the gems.
		/// </summary>
		private static void CreateRiskLevel(GameObject canvas)
		{
			// The people's dialogs beside them that close a moment after the choice leave the game going.
			DialogRiskLevel risk = CreateDialog<DialogRiskLevel>(canvas, true);
			risk.FollowObject = risk.gameObject.AddComponent<UIFollowObject>();
			risk.CurrentRiskIcon = CreateRiskLevelIcon(risk.gameObject, "CurrentRisk");
			risk.ReducedRiskIcon = CreateRiskLevelIcon(risk.gameObject, "ReducedRisk");
			risk.LeftArrow = CreateImage(risk.gameObject, "LeftArrow");
			risk.RightArrow = CreateImage(risk.gameObject, "RightArrow");
			risk.LevelText = CreateText<UCBaseText>(risk.gameObject, "Level");
			risk.MyCurrency = CreateCurrency(risk.gameObject, "MyGem", CurrencyNames.Gem, false);
			risk.PriceCurrency = CreateCurrency(risk.gameObject, "Price", CurrencyNames.Gem, true);
		}

		private static RiskLevelIcon CreateRiskLevelIcon(GameObject parent, string name)
		{
			RiskLevelIcon icon = CreateChild(parent, name).AddComponent<RiskLevelIcon>();
			icon.ActiveImage = CreateImage(icon.gameObject, "Active");
			icon.DeactiveImage = CreateImage(icon.gameObject, "Deactive");
			icon.EffectImage = CreateImage(icon.gameObject, "Effect");
			icon.Text = CreateText<UCBaseText>(icon.gameObject, "Number");
			return icon;
		}

		private static UCCurrency CreateCurrency(GameObject parent, string name, CurrencyNames currencyName,
			bool isNotPlayerCurrency)
		{
			UCCurrency currency = CreateChild(parent, name).AddComponent<UCCurrency>();
			currency.Name = currencyName;
			currency.IsNotPlayerCurrency = isNotPlayerCurrency;
			currency.Icon = CreateImage(currency.gameObject, "Icon");
			currency.Text = CreateText<UCBaseText>(currency.gameObject, "Text");
			return currency;
		}

		/// <summary>
		/// The assault level pages: title, clear record, the three rewards and three penalties, the marks and arrows.
		/// </summary>
		private static void CreateDifficulty(GameObject canvas)
		{
			DialogDifficulty difficulty = CreateDialog<DialogDifficulty>(canvas, false);
			GameObject page = difficulty.gameObject;
			difficulty.LeftArrow = CreateImage(page, "LeftArrow");
			difficulty.RightArrow = CreateImage(page, "RightArrow");
			difficulty.TitleText = CreateText<UCBaseText>(page, "Title");
			difficulty.SubTitleText = CreateText<UCBaseText>(page, "SubTitle");
			difficulty.LockedPageText = CreateText<UCBaseText>(page, "Locked");
			difficulty.SelectedText = CreateText<UCBaseText>(page, "Selected");
			difficulty.ClearedText = CreateText<UCBaseText>(page, "Cleared");
			difficulty.EffectTexts = new UCBaseText[3];
			difficulty.SideEffectTexts = new UCBaseText[3];
			for (int i = 0; i < 3; i++)
			{
				difficulty.EffectTexts[i] = CreateText<UCBaseText>(page, "Effect" + i);
				difficulty.SideEffectTexts[i] = CreateText<UCBaseText>(page, "SideEffect" + i);
			}
		}

		/// <summary>
		/// The core pick of a core showcase: the core type, and three candidate cards, each with the offered core
		/// (slot 0) and the core held for the same attack (slot 1).
		/// </summary>
		private static void CreateSelectCore(GameObject canvas)
		{
			DialogSelectCore selectCore = CreateDialog<DialogSelectCore>(canvas, false);
			selectCore.CoreTypeIconImage = CreateImage(selectCore.gameObject, "CoreTypeIcon").Image;
			selectCore.CoreTypeText = CreateCoreText(selectCore.gameObject, UCCoreText.Types.Type);
			selectCore.CoreTypeDescText = CreateCoreText(selectCore.gameObject, UCCoreText.Types.TypeDesc);
			for (int i = 0; i < 3; i++)
			{
				GameObject cardObject = CreateChild(selectCore.gameObject, "Candidate" + i);
				UCCoreCandidateCard card = cardObject.AddComponent<UCCoreCandidateCard>();
				card.CanvasGroup = cardObject.AddComponent<CanvasGroup>();
				card.UIAnimator = cardObject.AddComponent<Animator>();
				card.SelectedBackgroundImage = CreateImage(cardObject, "SelectedBackground").Image;
				card.BackgroundImage = CreateImage(cardObject, "Background").Image;
				card.NameBackgroundImage = CreateImage(cardObject, "NameBackground").Image;
				card.CoreItems = new UCCoreItem[] { CreateCoreItem(cardObject, "Offered"), CreateCoreItem(cardObject, "Held") };
				card.CoreGradeText = CreateText<UCGradeText>(cardObject, "Grade");
				card.CoreNameText = CreateCoreText(cardObject, UCCoreText.Types.Name);
				card.CoreSubtitleText = CreateCoreText(cardObject, UCCoreText.Types.SubTitle);
				card.CoreDescText = CreateCoreText(cardObject, UCCoreText.Types.Desc);
				card.CoreValueText = CreateCoreText(cardObject, UCCoreText.Types.Value);
				selectCore.CoreCandidates.Add(card);
			}
		}

		/// <summary>
		/// The three enhance cards of a weapon enhance dialog: the enhance's icon now and at the next level, its name,
		/// the descriptions of its five levels, the price, and the lock shown when the seller's affinity is too low.
		/// </summary>
		private static void CreateWeaponEnhanceCards(XDialog dialog, List<UCWeaponEnhanceCandidateCard> cards)
		{
			for (int i = 0; i < 3; i++)
			{
				GameObject cardObject = CreateChild(dialog.gameObject, "Candidate" + i);
				UCWeaponEnhanceCandidateCard card = cardObject.AddComponent<UCWeaponEnhanceCandidateCard>();
				card.Index = i;
				card.CardCanvasGroup = cardObject.AddComponent<CanvasGroup>();
				card.UIAnimator = cardObject.AddComponent<Animator>();
				card.SelectedBackgroundImage = CreateImage(cardObject, "SelectedBackground");
				card.BackgroundImage = CreateImage(cardObject, "Background");
				card.InlineImages = new UCBaseImage[] { CreateImage(cardObject, "Inline") };
				card.PriceBackground = CreateImage(cardObject, "PriceBackground");
				card.EnhanceIcons = new UCEnhanceCandidateIcon[] { CreateEnhanceIcon(cardObject, "Icon"), CreateEnhanceIcon(cardObject, "NextIcon") };
				card.WeaponEnhanceNameText = CreateWeaponText(cardObject, "Name", UCWeaponText.Types.EnhanceName);
				card.WeaponEnhanceDescTexts = new UCWeaponText[DialogSelectWeaponEnhance.NUMBER_OF_DESCRIPTIONS_DISPLAYED];
				for (int level = 0; level < card.WeaponEnhanceDescTexts.Length; level++)
				{
					card.WeaponEnhanceDescTexts[level] = CreateWeaponText(cardObject, "Desc" + level, UCWeaponText.Types.EnhanceDesc);
				}
				card.CurrencyPrice = CreateCurrency(cardObject, "Price", CurrencyNames.Chip, true);
				card.LockedGroup = CreateChild(cardObject, "Locked");
				card.LockedText = CreateText<UCBaseText>(card.LockedGroup, "Text");
				cards.Add(card);
			}
		}

		private static UCEnhanceCandidateIcon CreateEnhanceIcon(GameObject parent, string name)
		{
			UCEnhanceCandidateIcon icon = CreateChild(parent, name).AddComponent<UCEnhanceCandidateIcon>();
			icon.Icon = CreateImage(icon.gameObject, "Icon");
			icon.Lock = CreateImage(icon.gameObject, "Lock");
			icon.LockFrame = CreateImage(icon.gameObject, "LockFrame");
			icon.LevelText = CreateText<UCBaseText>(icon.gameObject, "Level");
			return icon;
		}

		/// <summary>
		/// The weapon passives of the armory locker: a card a passive of the current weapon (equip on the card, buy
		/// or level up on its price button), as many cards as the weapon with the most passives in the data has.
		/// </summary>
		private static void CreateSelectWeaponPassive(GameObject canvas)
		{
			DialogSelectWeaponPassive dialog = CreateDialog<DialogSelectWeaponPassive>(canvas, false);
			dialog.Currency = CreateCurrency(dialog.gameObject, "MyChip", CurrencyNames.Chip, false);
			int cards = 0;
			foreach (WeaponNames weapon in System.Enum.GetValues(typeof(WeaponNames)))
			{
				WeaponData data = JsonDataManager.FindWeaponDataClone(weapon);
				if (data != null)
				{
					cards = Mathf.Max(cards, data.WeaponPassives.Length);
				}
			}
			for (int i = 0; i < cards; i++)
			{
				GameObject cardObject = CreateChild(dialog.gameObject, "Passive" + i);
				UCWeaponPassiveCandidateCard card = cardObject.AddComponent<UCWeaponPassiveCandidateCard>();
				card.CardCanvasGroup = cardObject.AddComponent<CanvasGroup>();
				card.UIAnimator = cardObject.AddComponent<Animator>();
				card.SelectedBackgroundImage = CreateImage(cardObject, "SelectedBackground").Image;
				card.BackgroundImage = CreateImage(cardObject, "Background").Image;
				card.IconFrameImage = CreateImage(cardObject, "IconFrame").Image;
				card.IconImage = CreateImage(cardObject, "Icon").Image;
				card.UIIconAnimator = card.IconImage.gameObject.AddComponent<Animator>();
				card.GrayIconImage = CreateImage(cardObject, "GrayIcon").Image;
				card.SelectedImage = CreateImage(cardObject, "Selected").Image;
				card.LockImage = CreateImage(cardObject, "Lock").Image;
				card.EquipGroup = CreateChild(cardObject, "Equipped").transform;
				card.NameText = CreateWeaponText(cardObject, "Name", UCWeaponText.Types.PassiveName);
				card.DescText = CreateWeaponText(cardObject, "Desc", UCWeaponText.Types.PassiveDesc);

				GameObject buttonObject = CreateChild(cardObject, "PriceButton");
				card.PriceButton = buttonObject.AddComponent<UIPriceButton>();
				card.PriceButton.Animator = buttonObject.AddComponent<Animator>();
				card.PriceButton.PriceText = CreateText<UCBaseText>(buttonObject, "Price");
				card.PriceButton.CurrencyIconImage = CreateImage(buttonObject, "CurrencyIcon").Image;
			}
		}

		private static UCWeaponText CreateWeaponText(GameObject parent, string name, UCWeaponText.Types type)
		{
			UCWeaponText text = CreateText<UCWeaponText>(parent, name);
			text.Type = type;
			// Its card sets what it shows.
			text.BlockSelfRefesh = true;
			return text;
		}

		private static UCCoreText CreateCoreText(GameObject parent, UCCoreText.Types type)
		{
			UCCoreText text = CreateText<UCCoreText>(parent, type.ToString());
			text.Type = type;
			return text;
		}

		private static UCCoreItem CreateCoreItem(GameObject parent, string name)
		{
			UCCoreItem item = CreateChild(parent, name).AddComponent<UCCoreItem>();
			item.Focus = CreateImage(item.gameObject, "Focus").Image;
			item.Icon = CreateImage(item.gameObject, "Icon").Image;
			item.Frame = CreateImage(item.gameObject, "Frame").Image;
			item.LevelText = CreateText<UCBaseText>(item.gameObject, "Level");
			item.DescPoint = item.transform;
			return item;
		}

		private static UCStatText CreateStatText(GameObject parent, StatNames statName, UCStatText.Types type)
		{
			UCStatText text = CreateText<UCStatText>(parent, statName + type.ToString());
			text.StatName = statName;
			text.StatNameString = statName.ToString();
			text.Type = type;
			return text;
		}

		/// <summary>
		/// A list of four columns; its cancel gives input back to the menu.
		/// </summary>
		private static T CreateScrollView<T>(DialogMenu menu, string name) where T : UCBaseScrollView
		{
			GameObject viewObject = CreateChild(menu.gameObject, name);
			T view = viewObject.AddComponent<T>();
			view.Grid = CreateChild(viewObject, "Grid").AddComponent<GridLayoutGroup>();
			view.Grid.constraintCount = 4;
			view.InputModuleInParent = menu;
			return view;
		}

		private static UIProgressBar CreateProgressBar(GameObject parent, string name)
		{
			UIProgressBar bar = CreateChild(parent, name).AddComponent<UIProgressBar>();
			bar.sliderProgress = CreateChild(bar.gameObject, "Slider").AddComponent<Slider>();
			return bar;
		}

		private static T CreateText<T>(GameObject parent, string name) where T : UCBaseText
		{
			GameObject textObject = CreateChild(parent, name);
			T text = textObject.AddComponent<T>();
			text.Text = textObject.AddComponent<Text>();
			return text;
		}

		private static UCBaseImage CreateImage(GameObject parent, string name)
		{
			GameObject imageObject = CreateChild(parent, name);
			// The Image comes with it (RequireComponent).
			UCBaseImage image = imageObject.AddComponent<UCBaseImage>();
			image.Image = imageObject.GetComponent<Image>();
			return image;
		}

		private static GameObject CreateChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>
		/// Sets a serialized field that is not public, as the scene file fills it.
		/// </summary>
		private static void SetSerialized(Object target, string fieldName, object value)
		{
			FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
			field.SetValue(target, value);
		}
	}
}
