// The host's part for the people's dialogs and the people not placed by the other files: in Unity the dialogs are
// objects of the GameMain scene and the people stand in the stage prefabs. Here they are put together in code, as
// Menus and MapObjects build the others, from the game's own components set up as their inspector fields would be.
//
// Menus.CreateNpcDialogs() (from Menus.BuildGameMainDialogs) puts in the GameMain scene:
// - the trait dialog Jack opens: a grid of trait cards 11 wide, a row a step; the four trait types each own three
//   columns (Assist two) and fill their cards with the character's traits of that type and step; the unlock levels,
//   the trait points, the player's chips and the information panel of the selected trait, whose held upgrade buys a
//   level of it and puts it in the preset;
// - the affinity dialog Armstrong opens: a card a person of its list, up and down to choose, a held upgrade buys a
//   level of affinity in gems (100, and 50 more a level);
// - the unlock weapon enhance dialog and its scroll view (nothing in the game opens it);
// - the notice of a gear got (UIGearNotice), which the gear boxes, shelves and printers send.
// The trait and affinity dialogs fill their held upgrade with the frames' time, so they leave the game going.
// MapObjects:
// - AddHankOutside (from CreateBattleStage) puts Hank outside in the battle stages, locked until the stage's reward is
//   taken; AddCharacterPicks (from CreateHankRoom) puts the four characters in HankRoom, each a pick of itself;
// - the public Add...(stage, ...) put the people of the stages built in RunStages (named on each): JazzBar (Armstrong,
//   Jack, EO), Aircraft (Armstrong, Hank, Rio, Angela), Stage_01_04 (the aircraft), the story person of Stage_02_04
//   (BluePrint; Researcher is for Stage_02_06), SophiaLaboratory (Sophia), HonkCar (Honk, the driver) and MeetingPlace
//   (the phone booth with Honk's limousine and the manhole);
// - AddCurrencyPrinter (from Shops) and the drop objects' trigger for the player (from CreateDropObject);
// - AddPassiveDropSpawner gives the PassiveEntity prefab (Prefabs) the spawner of its passive's drops.
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static partial class Menus
	{
		private static readonly CharacterTraitTypes[] TraitTypes =
			{ CharacterTraitTypes.Attack, CharacterTraitTypes.Defense, CharacterTraitTypes.Tech, CharacterTraitTypes.Assist };

		private static void CreateNpcDialogs(GameObject canvas)
		{
			CreateCharacterTrait(canvas);
			CreateAffinity(canvas);
			DialogUnlockWeaponEnhance unlock = CreateDialog<DialogUnlockWeaponEnhance>(canvas, false);
			unlock.ScrollView = CreateChild(unlock.gameObject, "ScrollView").AddComponent<UCBaseScrollView>();
			unlock.ScrollView.Grid = CreateChild(unlock.ScrollView.gameObject, "Grid").AddComponent<GridLayoutGroup>();
			unlock.ScrollView.Grid.constraintCount = 4;
			unlock.ScrollView.InputModuleInParent = unlock;
			CreateGearNotice(canvas);
		}

		/// <summary>
		/// The notice of a gear just got: its icon, outlines, level, name, description and story; its animator shows it
		/// and hides it again three seconds later.
		/// </summary>
		private static void CreateGearNotice(GameObject canvas)
		{
			UIGearNotice notice = CreateChild(canvas, "UIGearNotice").AddComponent<UIGearNotice>();
			notice.Rect = CreateChild(notice.gameObject, "Rect");
			notice.RectOfRisk = CreateChild(notice.gameObject, "RectOfRisk");
			notice.Animator = notice.gameObject.AddComponent<Animator>();
			notice.Animator.AddParameter("IsChanged", AnimatorControllerParameterType.Bool);
			notice.Animator.AddParameter("Spawn", AnimatorControllerParameterType.Trigger);
			notice.Animator.AddParameter("Despawn", AnimatorControllerParameterType.Trigger);
			notice.BackgroundOutlineImage = CreateImage(notice.Rect, "Outline");
			notice.GearIconOutlineImages = new UCBaseImage[] { CreateImage(notice.Rect, "IconOutline") };
			notice.GearIconImages = new UCBaseImage[] { CreateImage(notice.Rect, "Icon") };
			notice.GearLevelText = CreateText<UCBaseText>(notice.Rect, "Level");
			notice.GearNameTexts = new UCGearText[] { CreateGearText(notice.Rect, "Name", UCGearText.Types.Name) };
			notice.GearDescTexts = new UCGearText[] { CreateGearText(notice.Rect, "Desc", UCGearText.Types.Desc) };
			notice.GearStoryTexts = new UCGearText[] { CreateGearText(notice.Rect, "Story", UCGearText.Types.Story) };
		}

		private static UCGearText CreateGearText(GameObject parent, string name, UCGearText.Types type)
		{
			UCGearText text = CreateText<UCGearText>(parent, name);
			text.Type = type;
			return text;
		}

		private static void CreateCharacterTrait(GameObject canvas)
		{
			DialogCharacterTrait dialog = CreateDialog<DialogCharacterTrait>(canvas, true);
			const int columns = 11;
			const int steps = 2;
			dialog.Cards = new UCCharacterTraitCard[columns * steps];
			for (int i = 0; i < dialog.Cards.Length; i++)
			{
				GameObject cardObject = CreateChild(dialog.gameObject, "Card" + i);
				UCCharacterTraitCard card = cardObject.AddComponent<UCCharacterTraitCard>();
				card.Column = i % columns;
				card.Rect = cardObject.AddComponent<RectTransform>();
				card.Decided = CreateImage(cardObject, "Decided");
				card.Icon = CreateImage(cardObject, "Icon");
				card.Lock = CreateImage(cardObject, "Lock");
				card.UpMark = CreateImage(cardObject, "UpMark");
				card.Level = CreateText<UCBaseText>(cardObject, "Level");
				dialog.Cards[i] = card;
			}

			dialog.TypeCards = new UCCharacterTraitTypeCard[TraitTypes.Length];
			for (int type = 0; type < TraitTypes.Length; type++)
			{
				UCCharacterTraitTypeCard typeCard = CreateChild(dialog.gameObject, TraitTypes[type].ToString())
					.AddComponent<UCCharacterTraitTypeCard>();
				typeCard.TraitType = TraitTypes[type];
				typeCard.PassiveSteps = new UCCharacterTraitStep[steps];
				int firstColumn = type * 3;
				int width = Mathf.Min(3, columns - firstColumn);
				for (int step = 0; step < steps; step++)
				{
					UCCharacterTraitStep traitStep = CreateChild(typeCard.gameObject, "Step" + (step + 1))
						.AddComponent<UCCharacterTraitStep>();
					traitStep.Step = step + 1;
					traitStep.Cards = new UCCharacterTraitCard[width];
					for (int column = 0; column < width; column++)
					{
						traitStep.Cards[column] = dialog.Cards[step * columns + firstColumn + column];
					}
					typeCard.PassiveSteps[step] = traitStep;
				}
				dialog.TypeCards[type] = typeCard;
			}

			int[] unlockLevels = { 1, 3, 5 };
			dialog.Unlocks = new UCCharacterTraitUnlockLevel[unlockLevels.Length];
			for (int i = 0; i < unlockLevels.Length; i++)
			{
				UCCharacterTraitUnlockLevel unlock = CreateChild(dialog.gameObject, "Unlock" + i)
					.AddComponent<UCCharacterTraitUnlockLevel>();
				unlock.UnlockLevel = unlockLevels[i];
				unlock.Text = CreateText<UCBaseText>(unlock.gameObject, "Text");
				unlock.Frame = CreateImage(unlock.gameObject, "Frame");
				dialog.Unlocks[i] = unlock;
			}

			dialog.Point = CreateChild(dialog.gameObject, "Point").AddComponent<UCCharacterTraitPoint>();
			dialog.Point.PassivePoint = CreateText<UCBaseText>(dialog.Point.gameObject, "Text");
			dialog.Currency = CreateCurrency(dialog.gameObject, "MyChip", CurrencyNames.Chip, false);

			UCCharacterTraitInformation information = CreateChild(dialog.gameObject, "Information")
				.AddComponent<UCCharacterTraitInformation>();
			information.TraitNameText = CreateText<UCBaseText>(information.gameObject, "Name");
			information.TraitLevelText = CreateText<UCBaseText>(information.gameObject, "Level");
			information.TraitMaxLevelText = CreateText<UCBaseText>(information.gameObject, "MaxLevel");
			information.TraitIcon = CreateImage(information.gameObject, "Icon");
			information.Lock = CreateImage(information.gameObject, "Lock");
			information.Currency = CreateCurrency(information.gameObject, "Price", CurrencyNames.Chip, true);
			information.TraitDescText = CreateText<UCBaseText>(information.gameObject, "Desc");
			information.InputGroup = CreateChild(information.gameObject, "InputGroup").transform;
			information.UpgradeProgressBar = CreateProgressBar(information.InputGroup.gameObject, "Upgrade");
			dialog.Information = information;
		}

		private static void CreateAffinity(GameObject canvas)
		{
			DialogAffinity dialog = CreateDialog<DialogAffinity>(canvas, true);
			dialog.MyCurrency = CreateCurrency(dialog.gameObject, "MyGem", CurrencyNames.Gem, false);
			dialog.LayoutGroup = CreateChild(dialog.gameObject, "Grid").AddComponent<GridLayoutGroup>();
			dialog.Cards = new UCAffinityCard[dialog.AffinityNpcNames.Length];
			for (int i = 0; i < dialog.Cards.Length; i++)
			{
				UCAffinityCard card = CreateChild(dialog.LayoutGroup.gameObject, "Card" + i).AddComponent<UCAffinityCard>();
				card.NPCName = dialog.AffinityNpcNames[i];
				card.UpgradeCurrency = CurrencyNames.Gem;
				card.UpgradePrice = 100;
				card.UpgradeAdditionalPrice = 50;
				card.AffinityIcons = new UCBaseImage[3];
				for (int icon = 0; icon < card.AffinityIcons.Length; icon++)
				{
					card.AffinityIcons[icon] = CreateImage(card.gameObject, "Heart" + icon);
				}
				card.CardCurrency = CreateCurrency(card.gameObject, "Price", CurrencyNames.Gem, true);
				card.Selected = CreateChild(card.gameObject, "Selected");
				card.InputGroup = CreateChild(card.gameObject, "InputGroup");
				card.UpgradeProgressBar = CreateProgressBar(card.InputGroup, "Upgrade");
				dialog.Cards[i] = card;
			}
			dialog.MaxIndex = dialog.Cards.Length - 1;
		}
	}

	public static partial class MapObjects
	{
		/// <summary>
		/// Hank outside, in a battle stage: locked until the stage's reward is taken, then he talks and offers the
		/// weapon enhances (the SelectWeaponEnhance dialog).
		/// </summary>
		private static HankOutside AddHankOutside(GameObject stage, float x)
		{
			HankOutside hank = CreateNPC<HankOutside>(stage, "HankOutside", x);
			hank.Name = NpcNames.Hank;
			hank.UseTalk = true;
			hank.IsLockedOnStart = true;
			stage.GetComponent<StageSystem>().HankOutside = hank;
			return hank;
		}

		/// <summary>
		/// The four characters, left to right from x, each a pick of itself that swaps the player through the stage's
		/// spawner.
		/// </summary>
		private static void AddCharacterPicks(GameObject stage, float x)
		{
			PlayerCharacterSpawner spawner = stage.GetComponent<StageSystem>().PlayerCharacterSpawner;
			NPCPlayer[] picks =
			{
				CreateNPC<Kill>(stage, "Kill", x), CreateNPC<Darcy>(stage, "Darcy", x + 2.5f),
				CreateNPC<Jenny>(stage, "Jenny", x + 5f), CreateNPC<Jett>(stage, "Jett", x + 7.5f)
			};
			foreach (NPCPlayer pick in picks)
			{
				pick.Name = pick.NpcName;
				pick.PlayerCharacterSpawner = spawner;
			}
		}

		/// <summary>
		/// For JazzBar: Armstrong, Jack and EO, from x to the right. Armstrong meets the player before chapter 1 and from
		/// it opens the affinity dialog; Jack's first talk opens the trait dialog, as does his operation after it.
		/// </summary>
		public static void AddPeopleInJazzBar(GameObject stage, float x)
		{
			ArmstrongInBar armstrong = CreateNPC<ArmstrongInBar>(stage, "Armstrong", x);
			armstrong.Name = NpcNames.Armstrong;
			armstrong.UseTalk = true;
			Jack jack = CreateNPC<Jack>(stage, "Jack", x + 3f);
			jack.Name = NpcNames.Jack;
			jack.UseTalk = true;
			NPC eo = CreateNPC<EO>(stage, "EO", x + 6f);
			eo.Name = NpcNames.EO;
			eo.UseTalk = true;
			SetSerialized(eo, "m_tutorialName", TutorialNames.MeetEO);
		}

		/// <summary>
		/// For Aircraft: Armstrong, who talks of the story steps cleared and then brings out the stage's teleporter
		/// (locked until then); Hank, who offers the weapon enhances; Rio, who sells risk levels (the RiskLevel dialog
		/// beside her); and Angela, who heals the player; from x to the right.
		/// </summary>
		public static void AddPeopleInAircraft(GameObject stage, float x, StageTeleport teleport)
		{
			ArmstrongInAircraft armstrong = CreateNPC<ArmstrongInAircraft>(stage, "Armstrong", x);
			armstrong.Name = NpcNames.Armstrong;
			armstrong.UseTalk = true;
			armstrong.LinkedStageTeleport = teleport;
			HankOutside hank = CreateNPC<HankOutside>(stage, "Hank", x + 3f);
			hank.Name = NpcNames.Hank;
			hank.UseTalk = true;
			hank.IsInAircraft = true;
			Rio rio = CreateNPC<Rio>(stage, "Rio", x + 6f);
			rio.Name = NpcNames.Rio;
			rio.UseTalk = true;
			rio.FloatyPoint = rio.transform;
			Angela angela = CreateNPC<Angela>(stage, "Angela", x + 9f);
			angela.Name = NpcNames.Angela;
			angela.UseTalk = true;
			angela.HealValue = 20;
			angela.AdditionalHealValue = 10;
		}

		/// <summary>
		/// For Stage_01_04: the aircraft, which comes (with its talk) when the stage's core showcase is used and then
		/// moves the player on.
		/// </summary>
		public static void AddAircraftInStage(GameObject stage, float x)
		{
			AircraftInStage aircraft = CreateNPC<AircraftInStage>(stage, "Aircraft", x);
			aircraft.Name = NpcNames.Armstrong;
		}

		/// <summary>
		/// The stage's story person (Researcher for Stage_02_06, BluePrint for Stage_02_04): locked until the stage's
		/// doors are all cleared, then used once, it opens its dialog, whose close unlocks the stage's teleporter.
		/// </summary>
		public static T AddStoryNPC<T>(GameObject stage, float x) where T : NPC
		{
			T npc = CreateNPC<T>(stage, typeof(T).Name, x);
			npc.Name = npc.NpcName;
			npc.IsLockedOnStart = true;
			stage.GetComponent<StageSystem>().StoryNPC = npc;
			return npc;
		}

		/// <summary>
		/// For SophiaLaboratory: Sophia and her shelf of two risk gears to her right; a restock costs gems.
		/// </summary>
		public static void AddSophiaInLaboratory(GameObject stage, float x)
		{
			Sophia sophia = CreateNPC<Sophia>(stage, "Sophia", x);
			sophia.Name = NpcNames.Sophia;
			sophia.UseTalk = true;
			sophia.Currency = CurrencyNames.Gem;
			sophia.Price = 100;
			sophia.LinkedShopGearGroup = CreateGearShelf(stage, x, GachaNames.Sophia);
		}

		/// <summary>
		/// For HonkCar: Honk and his shelf of two gears to his right, and the driver who moves the player on.
		/// </summary>
		public static void AddPeopleInHonkCar(GameObject stage, float x)
		{
			Honk honk = CreateNPC<Honk>(stage, "Honk", x);
			honk.Name = NpcNames.Honk;
			honk.UseTalk = true;
			honk.Currency = CurrencyNames.Gem;
			honk.Price = 100;
			honk.LinkedShopGearGroup = CreateGearShelf(stage, x, GachaNames.Honk);
			CreateNPC<HonkCarDriver>(stage, "HonkCarDriver", x + 9f);
		}

		/// <summary>
		/// For MeetingPlace: the phone booth; used, it calls Honk's limousine beside it (out of sight and locked until
		/// its spawn is over), which goes to HonkCar; once Sophia's affinity is above 0, a talk opens the manhole (used
		/// only by the booth) to SophiaLaboratory.
		/// </summary>
		public static void AddPhoneBooth(GameObject stage, float x)
		{
			PhoneBooth booth = CreateNPC<PhoneBooth>(stage, "PhoneBooth", x);
			booth.UseTalk = true;
			HonkLimusine limousine = CreateMapObject<HonkLimusine>(stage, "HonkLimusine", x + 3f);
			limousine.DefaultLocked = true;
			limousine.gameObject.SetActive(false);
			booth.HonkCar = limousine;
			booth.ManholeCover = CreateMapObject<MapObject>(stage, "ManholeCover", x - 2f);
			booth.ManholeCover.DefaultLocked = true;
		}

		/// <summary>
		/// A shelf of two gears of the gacha, from 3 to the right of x.
		/// </summary>
		private static ShopGearGroup CreateGearShelf(GameObject parent, float x, GachaNames gacha)
		{
			ShopGearGroup group = CreateChild(parent, "ShopGearGroup", GameLayer.Default).AddComponent<ShopGearGroup>();
			group.Gachas = new GachaNames[] { gacha, gacha };
			group.Gears = new ShopGear[group.Gachas.Length];
			for (int i = 0; i < group.Gears.Length; i++)
			{
				ShopGear gear = CreateMapObject<ShopGear>(group.gameObject, "ShopGear" + i, x + 3f + 2.5f * i);
				gear.Index = i;
				gear.GearGroup = group;
				gear.UIDetailPoint = gear.transform;
				gear.Panel = CreateChild(gear.gameObject, "Panel", GameLayer.MapObject).AddComponent<XSpriteRenderer>();
				gear.LockIcon = CreateChild(gear.gameObject, "LockIcon", GameLayer.MapObject).AddComponent<XSpriteRenderer>();
				group.Gears[i] = gear;
			}
			return group;
		}

		/// <summary>
		/// A currency printer: the player walking into its trigger prints its drop's currency (a gem) straight into the
		/// wallet, each time.
		/// </summary>
		private static void AddCurrencyPrinter(GameObject stage, float x)
		{
			GameObject root = CreateChild(stage, "CurrencyPrinter", GameLayer.Default);
			root.transform.localPosition = new Vector3(x, 0f, 0f);
			CurrencyPrinter printer = root.AddComponent<CurrencyPrinter>();
			printer.Name = DropObjectNames.Gem;
			SetSerialized(printer, "m_spriteRenderer", root.AddComponent<SpriteRenderer>());
			Animator animator = root.AddComponent<Animator>();
			animator.AddParameter("Spawn", AnimatorControllerParameterType.Trigger);
			SetSerialized(printer, "m_animator", animator);
			AddDropObjectTrigger(root, stage.GetComponent<PersistentCalls>(), printer, "Activate");
		}

		/// <summary>
		/// The trigger a drop object (or a printer) has for the player: the player's entering calls the target's method.
		/// </summary>
		private static DropObjectTrigger AddDropObjectTrigger(GameObject owner, PersistentCalls calls, Component target,
			string method)
		{
			GameObject triggerObject = CreateChild(owner, "DropObjectTrigger", owner.layer);
			BoxCollider2D box = triggerObject.AddComponent<BoxCollider2D>();
			box.size = MapObjectSize;
			box.isTrigger = true;
			DropObjectTrigger trigger = triggerObject.AddComponent<DropObjectTrigger>();
			trigger.TargetTag = GameTags.None;
			trigger.TargetLayerMask = GameLayer.Mask.Player;
			trigger.TriggerCollider = box;
			trigger.OnEnter = new DropObjectTriggerEnterEvent();
			trigger.OnExit = new DropObjectTriggerEnterEvent();
			calls.Add(trigger, "OnEnter", target, method);
			return trigger;
		}

		/// <summary>
		/// The passive entity's spawner of the drops its passive's data names (from Prefabs, on the PassiveEntity).
		/// </summary>
		public static GameObject AddPassiveDropSpawner(GameObject passiveEntity)
		{
			DropObjectSpawnerFromPassive spawner = passiveEntity.AddComponent<DropObjectSpawnerFromPassive>();
			spawner.Entity = passiveEntity.GetComponent<PassiveEntity>();
			SetSerialized(spawner.Entity, "m_dropObjectSpawner", spawner);
			return passiveEntity;
		}
	}
}
