/*
 * Shows only the HUD currency entries that fit the current stage. OnStart hides every entry in the
 * serialized Currencies list. When the STAGE_STARTED global event fires, the stage asset for the
 * current stage is looked up and its StageType picks one of two name lists. Each name in that list
 * switches on its matching entry and refreshes its text. Entries are matched by their Name, not by
 * their position in the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObmeRix.UI {
	public class HUDCurrency : XBehaviour {
		[SerializeField]
		private List<UCCurrency> Currencies = new List<UCCurrency>();

		private CurrencyNames[] allCurrenyNames;
		private CurrencyNames[] ingameCurrenyNames = new CurrencyNames[] {
			CurrencyNames.Gem,
			CurrencyNames.Rose,
			CurrencyNames.Coin,
			CurrencyNames.Chip,
			CurrencyNames.Cube
		};
		/// <summary>
		/// Both lists hold the same five names, so the stage type changes nothing on screen unless
		/// one list is edited.
		/// </summary>
		private CurrencyNames[] outgameCurrenyNames = new CurrencyNames[] {
			CurrencyNames.Gem,
			CurrencyNames.Rose,
			CurrencyNames.Coin,
			CurrencyNames.Chip,
			CurrencyNames.Cube
		};

		protected override void OnStart() {
			base.OnStart();
			DeactiveAll();
		}

		protected override void RegisterGlobalEvent() {
			base.RegisterGlobalEvent();

			GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		protected override void UnregisterGlobalEvent() {
			base.UnregisterGlobalEvent();

			GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		private void OnStageStarted() {
			StageAsset stageAsset = ObmeRix.Data.AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
			// Without a stage asset nothing is switched on, so the entries hidden in OnStart stay
			// hidden.
			if (stageAsset == null) {
				Log.Error("failed to find stage asset. {0}", GameApp.data.stage.CurrentStageName);
				return;
			}

			StageTypes stageType = stageAsset.Data.StageType;
			switch (stageType) {
				// IngameStage, IngameShop and IngameStageBoss use the in-game list; every other stage type uses
				// the out-game list.
				case StageTypes.IngameStage:
				case StageTypes.IngameShop:
				case StageTypes.IngameStageBoss: {
						for (int i = 0; i < ingameCurrenyNames.Length; i++) {
							SetCurrencyActive(ingameCurrenyNames[i], true);
						}
						break;
					}

				default: {
						for (int i = 0; i < outgameCurrenyNames.Length; i++) {
							SetCurrencyActive(outgameCurrenyNames[i], true);
						}
						break;
					}
			}
		}

		private void DeactiveAll() {
			if (Currencies != null) {
				for (int i = 0; i < Currencies.Count; i++) {
					Currencies[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Only the first entry whose Name matches is changed, and a name with no entry is ignored.
		/// Text is refreshed only when switching an entry on.
		/// </summary>
		private void SetCurrencyActive(CurrencyNames currencyName, bool value) {
			for (int i = 0; i < Currencies.Count; i++) {
				if (Currencies[i].Name == currencyName) {
					Currencies[i].gameObject.SetActive(value);
					if (value == false) {
						break;
					}

					Currencies[i].RefreshText();
					break;
				}
			}
		}
	}
}
