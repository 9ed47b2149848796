// The host's part for a shop room: in Unity an editor prefab named by its stage asset
// (src/Resources/Assets/Stage/Stage_01_03.json, an IngameShop stage reached through Stage_01_02's teleporter). Here it
// is put together in code, with MapObjects' helpers, from the game's own components, set up as their inspector fields
// would be.
//
// RegisterShops() (from MapObjects.Register) registers:
// - the price prompt the sensors spawn by name, UIPriceInteraction: it follows its map object and shows the price,
//   red while the player cannot pay;
// - the stage Stage_01_03, from left to right: the player's spawner; a double core showcase (a core of a type it
//   rolls, for 100 gems, given a moment after it is bought); a price core showcase (an Electric core's
//   upgrade for 100 gems, lit only for a player who holds an Electric core); a gear box (a Gear1 gacha for 100 gems,
//   its price shown while the player stands at it) and the multi box beside it (the same, of the Multiple1 gacha, the
//   one with Active gears); a trading machine (5 roses for 50 gems), used again and again;
//   a gear printer, whose print brings out its three exchange slots: a level of a held gear, traded at a slot,
//   prints the printer's gear; a multishop gear box (a Gear2 gacha for 100 gems), whose opening brings out three
//   gears to choose one from; a currency printer (StageNpcsAndDialogs.cs), which prints a gem each time the player
//   walks in; and the teleporter on to Stage_01_04 (CreateTeleport, PrologueStages.cs).
// BuildTradeDialog() (from MapObjects.BuildGameMainScene) puts in the GameMain scene the trade dialog the machine
// opens: one row a trade, and the player's balances.
using ObmeRix.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		private static void RegisterShops()
		{
			Register(PREFAB_FOLDER, CreatePriceInteraction());
			Register(STAGE_FOLDER, CreateShopRoom());
		}

		private static GameObject CreateShopRoom()
		{
			GameObject root = CreateStage(StageNames.Stage_01_03, -8f);

			DoubleCoreShowcase doubleShowcase = CreateMapObject<DoubleCoreShowcase>(root, "DoubleCoreShowcase", -6f);
			doubleShowcase.Currency = CurrencyNames.Gem;
			doubleShowcase.Price = 100;
			doubleShowcase.AcquireCore = CreateAcquireCore(doubleShowcase.gameObject);

			PriceCoreShowcase showcase = CreateMapObject<PriceCoreShowcase>(root, "PriceCoreShowcase", -4f);
			showcase.CoreType = CoreTypes.Electric;
			showcase.Currency = CurrencyNames.Gem;
			showcase.Price = 100;
			showcase.AcquireCore = CreateAcquireCore(showcase.gameObject);

			CreateGearBox(root, "GearBox", GachaNames.Gear1, 0f);
			CreateGearBox(root, "MultiGearBox", GachaNames.Multiple1, 2f);

			TradingMachine machine = CreateMapObject<TradingMachine>(root, "TradingMachine", 4f);
			machine.UseInfiniteOperation = true;
			machine.TradeItems = new TradeItem[] { RoseTrade() };

			CreateGearPrinter(root, 8f);
			CreateMultishopGearBox(root, 19f);
			AddCurrencyPrinter(root, 25f);
			CreateTeleport(root, 29f);
			return root;
		}

		/// <summary>
		/// A gear box of the gacha for 100 gems, its price shown while the player stands at it.
		/// </summary>
		private static void CreateGearBox(GameObject parent, string name, GachaNames gacha, float x)
		{
			GearBox gearBox = CreateMapObject<GearBox>(parent, name, x);
			gearBox.GachaName = gacha;
			gearBox.Currency = CurrencyNames.Gem;
			gearBox.Price = 100;
			gearBox.GetComponentInChildren<MapObjectSensor>(true).UseSpawnPriceInteractionOnEnter = true;
			gearBox.GetComponentInChildren<AnimatorClipPlayer>(true).AddEvent("Operate", 0.5f, "AnimationOperateEvent");
		}

		/// <summary>
		/// The gear printer: the gear in its box (with its animator and renderer), its light, and its exchange slots
		/// to the right, each showing its gear; the slots come out halfway through the printer's operate clip.
		/// </summary>
		private static void CreateGearPrinter(GameObject parent, float x)
		{
			GearPrinter printer = CreateMapObject<GearPrinter>(parent, "GearPrinter", x);
			printer.GetComponentInChildren<AnimatorClipPlayer>(true).AddEvent("Operate", 0.5f, "AnimationOperateEvent");
			GameObject boxObject = CreateChild(printer.gameObject, "GearInBox", GameLayer.MapObject);
			printer.GearInBox = boxObject.AddComponent<GearInBox>();
			printer.GearInBox.Renderer = CreateGearRenderer(boxObject);
			Animator boxAnimator = boxObject.AddComponent<Animator>();
			boxAnimator.AddParameter("Spawn", AnimatorControllerParameterType.Trigger);
			boxAnimator.AddParameter("Success", AnimatorControllerParameterType.Trigger);
			printer.GearInBox.Animator = boxObject.AddComponent<GearAnimator>();
			printer.Light = CreateChild(printer.gameObject, "Light", GameLayer.MapObject)
				.AddComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>();

			printer.CurrencyGears = new GearForExchange[3];
			for (int i = 0; i < printer.CurrencyGears.Length; i++)
			{
				GearForExchange slot = CreateMapObject<GearForExchange>(parent, "GearForExchange" + i, x + 2.5f * (i + 1));
				slot.GearPrinter = printer;
				slot.Renderers = new GearRenderer[] { CreateGearRenderer(slot.gameObject) };
				printer.CurrencyGears[i] = slot;
			}
		}

		/// <summary>
		/// The multishop gear box and its three gears to choose from, to the right; they come out halfway through the
		/// box's operate clip.
		/// </summary>
		private static void CreateMultishopGearBox(GameObject parent, float x)
		{
			MultishopGearBox box = CreateMapObject<MultishopGearBox>(parent, "MultishopGearBox", x);
			box.GachaName = GachaNames.Gear2;
			box.Currency = CurrencyNames.Gem;
			box.Price = 100;
			box.GetComponentInChildren<AnimatorClipPlayer>(true).AddEvent("Operate", 0.5f, "AnimationOperateEvent");
			box.Gears = new GearForSelect[3];
			for (int i = 0; i < box.Gears.Length; i++)
			{
				GearForSelect gear = CreateMapObject<GearForSelect>(parent, "GearForSelect" + i, x + 2.5f * (i + 1));
				gear.Index = i;
				gear.GearBox = box;
				gear.Renderers = new GearRenderer[] { CreateGearRenderer(gear.gameObject) };
				box.Gears[i] = gear;
			}
		}

		private static GearRenderer CreateGearRenderer(GameObject parent)
		{
			GameObject rendererObject = CreateChild(parent, "GearRenderer", GameLayer.MapObject);
			GearRenderer renderer = rendererObject.AddComponent<GearRenderer>();
			renderer.Renderers = new SpriteRenderer[] { rendererObject.AddComponent<SpriteRenderer>() };
			return renderer;
		}

		/// <summary>
		/// The price prompt: a follower of its point, the currency's icon and the price's text.
		/// </summary>
		private static GameObject CreatePriceInteraction()
		{
			GameObject root = new GameObject("UIPriceInteraction");
			root.SetActive(false);
			root.AddComponent<RectTransform>();
			root.AddComponent<UIFollowObject>();
			root.AddComponent<Animator>().AddParameter("Press", AnimatorControllerParameterType.Trigger);
			UIPriceInteraction price = root.AddComponent<UIPriceInteraction>();
			price.CurrencyIconImage = CreateChild(root, "Icon", GameLayer.Default).AddComponent<Image>();
			GameObject textObject = CreateChild(root, "Price", GameLayer.Default);
			price.PriceText = textObject.AddComponent<UCBaseText>();
			price.PriceText.TextPro = textObject.AddComponent<TextMeshProUGUI>();
			return root;
		}

		private static TradeItem RoseTrade()
		{
			TradeItem trade = new TradeItem();
			trade.Input = CurrencyNames.Rose;
			trade.InputCount = 5;
			trade.Output = CurrencyNames.Gem;
			trade.OutputCount = 50;
			return trade;
		}

		/// <summary>
		/// The trade dialog: its row trades what the machine's trade shows (the row's currencies are set on it, as in
		/// the scene), and under it the player's roses and gems.
		/// </summary>
		private static void BuildTradeDialog()
		{
			GameObject dialogObject = new GameObject("DlgTradeInformation");
			dialogObject.SetActive(false);
			DlgTradeInformation dialog = dialogObject.AddComponent<DlgTradeInformation>();
			UCTradeItem row = CreateChild(dialogObject, "TradeItem", GameLayer.Default).AddComponent<UCTradeItem>();
			row.InputCurrencyName = CurrencyNames.Rose;
			row.OutputCurrencyName = CurrencyNames.Gem;
			row.InputCurrency = CreateUICurrency(row.gameObject, "Input", CurrencyNames.Rose, true);
			row.OutputCurrency = CreateUICurrency(row.gameObject, "Output", CurrencyNames.Gem, true);
			row.FocusImage = CreateUIImage(row.gameObject, "Focus");
			row.ArrowImage = CreateUIImage(row.gameObject, "Arrow");
			dialog.Items = new UCTradeItem[] { row };
			dialog.MaxIndex = 0;
			dialog.PlayerCurrencies = new UCCurrency[]
			{
				CreateUICurrency(dialogObject, "MyRose", CurrencyNames.Rose, false),
				CreateUICurrency(dialogObject, "MyGem", CurrencyNames.Gem, false)
			};
			dialogObject.SetActive(true);
		}

		private static UCCurrency CreateUICurrency(GameObject parent, string name, CurrencyNames currencyName,
			bool isNotPlayerCurrency)
		{
			UCCurrency currency = CreateChild(parent, name, GameLayer.Default).AddComponent<UCCurrency>();
			currency.Name = currencyName;
			currency.IsNotPlayerCurrency = isNotPlayerCurrency;
			currency.Icon = CreateUIImage(currency.gameObject, "Icon");
			GameObject textObject = CreateChild(currency.gameObject, "Text", GameLayer.Default);
			currency.Text = textObject.AddComponent<UCBaseText>();
			currency.Text.Text = textObject.AddComponent<Text>();
			return currency;
		}

		private static UCBaseImage CreateUIImage(GameObject parent, string name)
		{
			GameObject imageObject = CreateChild(parent, name, GameLayer.Default);
			// The Image comes with it (RequireComponent).
			UCBaseImage image = imageObject.AddComponent<UCBaseImage>();
			image.Image = imageObject.GetComponent<Image>();
			return image;
		}

		/// <summary>
		/// The core a showcase shows: its own animator (with the CoreType parameter) and renderer.
		/// </summary>
		private static XSpriteAnimator CreateAcquireCore(GameObject showcase)
		{
			GameObject coreObject = CreateChild(showcase, "AcquireCore", GameLayer.MapObject);
			coreObject.AddComponent<SpriteRenderer>();
			XAnimator coreAnimator = coreObject.AddComponent<XAnimator>();
			Animator animator = coreObject.GetComponent<Animator>();
			if (animator == null)
			{
				animator = coreObject.AddComponent<Animator>();
			}
			animator.AddParameter("CoreType", AnimatorControllerParameterType.Float);
			SetSerialized(coreAnimator, "m_animator", animator);
			XSpriteAnimator core = coreObject.AddComponent<XSpriteAnimator>();
			core.xAnimator = coreAnimator;
			core.xRenderer = coreObject.AddComponent<XSpriteRenderer>();
			return core;
		}
	}
}
