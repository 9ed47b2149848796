/*
 * Runs a gear exchange. At start it picks a random gear from the GearPrinter gacha grade, shows it
 * in GearInBox, and picks three trade gears for the CurrencyGears slots, preferring gears the
 * player owns from the same or next grade; then it hides the slots and light. The operate
 * animation event turns the light on and spawns the slots locked. Trading at a slot downgrades the
 * player's gear and calls Operated here, which grants the printed gear, posts its notice and plays
 * the box's success animation.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

namespace ObmeRix
{
	public class GearPrinter : MapObject
	{
		public GearInBox GearInBox;
		public GearForExchange[] CurrencyGears;

		public Light2D Light;

		private GearData m_pickedGearData;

		private int[] m_currencyGearTIDs;

		private const int kGearPrinterIndex = 4;
		/// <summary>
		/// Number of trade gears picked; SetupCurrencyGears reads one TID per CurrencyGears slot
		/// from this array.
		/// </summary>
		private const int kGearPrinterGearCount = 3;

		protected override void OnStart()
		{
			base.OnStart();

			// The printed gear must be picked first, because the trade-gear pick uses its grade
			// and TID.
			PickGear();
			SetupGear();

			PickCurrencyGears();
			SetupCurrencyGears();

			if (Light != null)
			{
				Light.gameObject.SetActive(false);
			}
			DespawnCurrencyGears();
		}

		private void PickGear()
		{
			GachaNames gachaName = GachaNames.GearPrinter;

			// 뽑기에 출력되는 기어 리스트
			GearData[] gearDataArray = JsonDataManager.FindGearDataCloneWithType(gachaName.GachaGrade());

			// 하나를 랜덤으로 뽑는다.
			int index = UnityEngine.Random.Range(0, gearDataArray.Length);
			// Random.Range with int bounds excludes the upper bound, so any gear of the grade can
			// be chosen.
			m_pickedGearData = gearDataArray[index];
		}

		private void SetupGear()
		{
			GearInBox.Setup(m_pickedGearData.Name);
			GearInBox.Spawn();
		}

		protected void PickCurrencyGears()
		{
			Deck<int> oldGears = new Deck<int>();
			Deck<int> currentGears = new Deck<int>();

			// 기어 프린터가 출력하는 기어 뽑기 리스트
			GearData[] gearDataArray = JsonDataManager.FindGearDataCloneWithType(m_pickedGearData.Grade);
			// Grade + 1 takes the next enum value, so trade gears come from the printed gear's
			// grade and the one above it.
			GearData[] gearDataArrayUpperGrade = JsonDataManager.FindGearDataCloneWithType(m_pickedGearData.Grade + 1);
			for (int i = 0; i < gearDataArray.Length; i++)
			{
				if (m_pickedGearData.TID != gearDataArray[i].TID)
				{
					// Owned gears become preferred candidates; unowned ones form the fallback
					// deck, kept free of duplicates.
					if (GameApp.data.gear.ContainsKey(gearDataArray[i].TID))
					{
						currentGears.Add(gearDataArray[i].TID);
					}
					else
					{
						if (!oldGears.Contains(gearDataArray[i].TID))
						{
							oldGears.Add(gearDataArray[i].TID);
						}
					}
				}
			}

			for (int i = 0; i < gearDataArrayUpperGrade.Length; i++)
			{
				if (m_pickedGearData.TID != gearDataArrayUpperGrade[i].TID)
				{
					if (GameApp.data.gear.ContainsKey(gearDataArrayUpperGrade[i].TID))
					{
						currentGears.Add(gearDataArrayUpperGrade[i].TID);
					}
					else
					{
						if (!oldGears.Contains(gearDataArrayUpperGrade[i].TID))
						{
							oldGears.Add(gearDataArrayUpperGrade[i].TID);
						}
					}
				}
			}

			oldGears.Shuffle();
			currentGears.Shuffle();

			m_currencyGearTIDs = new int[kGearPrinterGearCount];
			// Each slot first takes an owned gear and removes it from its deck; a result of 0
			// counts as none left, and the slot then takes fallback element i. Example: with two
			// owned gears, slots 0 and 1 get them in shuffled order and slot 2 gets fallback
			// element 2.
			for (int i = 0; i < kGearPrinterGearCount; i++)
			{
				int gearTID = currentGears.Get(0);
				if (gearTID != 0)
				{
					m_currencyGearTIDs[i] = gearTID;
					currentGears.Remove(gearTID);
					continue;
				}

				gearTID = oldGears.Get(i);
				m_currencyGearTIDs[i] = oldGears.Get(i);
			}
		}

		private void SetupCurrencyGears()
		{
			for (int i = 0; i < CurrencyGears.Length; i++)
			{
				CurrencyGears[i].Setup(m_currencyGearTIDs[i]);
			}
		}

		private void SpawnCurrencyGears()
		{
			for (int i = 0; i < CurrencyGears.Length; i++)
			{
				CurrencyGears[i].Spawn();
				// Slots are spawned locked; their own sensor enter handler unlocks them.
				CurrencyGears[i].Lock();
			}
		}

		private void DespawnCurrencyGears()
		{
			for (int i = 0; i < CurrencyGears.Length; i++)
			{
				CurrencyGears[i].Despawn();
			}
		}

		public override void OnAnimationOperateEvent()
		{
			Light.gameObject.SetActive(true);
			SpawnCurrencyGears();
		}

		public override void Operate()
		{
			base.Operate();
		}

		public override void Operated()
		{
			base.Operated();

			// Called when a trade slot completes: grants the printed gear and plays the box's
			// success animation.
			AddGear();
			GearInBox.PurchaseSuccess();
		}

		protected void AddGear()
		{
			// Gears with a positive MaxLevel are added or upgraded; others send
			// PLAYER_GEAR_APPLIED with the TID.
			if (m_pickedGearData.MaxLevel > 0)
			{
				if (GameApp.data.gear.ContainsKey(m_pickedGearData.Name))
				{
					GameApp.data.gear.Upgrade(m_pickedGearData.Name);
				}
				else
				{
					GameApp.data.gear.Add(m_pickedGearData.Name);
				}
			}
			else
			{
				GlobalEvent<int>.Send(GlobalEventType.PLAYER_GEAR_APPLIED, m_pickedGearData.TID);
			}

			GlobalEvent<GearNames>.Send(GlobalEventType.UI_GEAR_NOTICE_OPEN, m_pickedGearData.Name);
		}
	}
}
