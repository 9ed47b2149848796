/*
 * Sells one random gear from the grade tied to GachaName. The gear is picked at start or at
 * purchase time (IsPickOnStart), and its icon is shown right away or only after purchase
 * (IsShowPickedGear). A purchase needs the player to afford Price and the gear to still be able to
 * level up; Operate then charges the currency and grants the gear, the operate animation event
 * plays the success effect and notice, and Operated clears m_isOperated under UseInfiniteOperation
 * so the box can be bought again. A details popup follows the player sensor and is held back while
 * IsPlayingAnimation is set.
 */
using ObmeRix.Data;
using ObmeRix.Data.Game;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
	public class GearBox : MapObject
	{
		public GachaNames GachaName;

		public bool IsPickOnStart;
		public bool IsShowPickedGear;

		public XSpriteRenderer ActiveGearRenderer;
		public GearBoxSensor GearBoxSensor;

		public Transform UIDetailsPoint;

		private int m_pickedGearTID;
		private GearNames m_pickedGearName;
		private GearData m_pickedGearData;

		private UIGearDetails UIDetails;

		/// <summary>
		/// True from Operate until Operated; while set, the details popup is not spawned.
		/// </summary>
		private bool IsPlayingAnimation;

		protected override void OnStart()
		{
			base.OnStart();

			// Picking at start lets the icon and details be shown before the purchase.
			if (IsPickOnStart)
			{
				PickGear();
			}
		}

		/// <summary>
		/// Succeeds when the base check and the currency check pass and the picked gear is either
		/// not owned or below its MaxLevel; any other case presses the sensor's price interaction
		/// and plays the red failure effect. Example: an owned gear at level 3 with MaxLevel 3
		/// fails even when the player can pay.
		/// </summary>
		public override bool TryOperate(PlayerCharacter player)
		{
			// 자원을 사용할 수 없는 경우, 획득 실패 Effect
			if (base.TryOperate(player) && GameApp.data.currency.TryUseWithUI(Currency, Price))
			{
				XGear xgear = GameApp.data.gear.Find(m_pickedGearName);
				if (xgear != null)
				{
					GearData gearData = JsonDataManager.FindGearDataClone(m_pickedGearName);
					if (xgear.Level < gearData.MaxLevel)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}

			if (m_sensor != null)
			{
				m_sensor.PressPriceInteraction();
			}

			// Player - Active Gear에 대한 Failure Effect
			FailureAcquireGear();

			return false;
		}

		/// <summary>
		/// Charges Price in Currency, runs the base operation, picks a gear now unless one was
		/// picked at start, grants it, and sets IsPlayingAnimation so the details stay hidden until
		/// Operated clears it.
		/// </summary>
		public override void Operate()
		{
			// 재화 사용
			GameApp.data.currency.Use(Currency, Price);
			base.Operate();

			if (!IsPickOnStart)
			{
				PickGear();
			}
			AddGear();

			IsPlayingAnimation = true;
		}

		/// <summary>
		/// Called from the operate animation: reveals the icon if it was hidden until now, flashes
		/// the success effect, shows the gear notice and removes the popup for a real gear, then
		/// completes the operation.
		/// </summary>
		public override void OnAnimationOperateEvent()
		{
			if (!IsShowPickedGear)
			{
				SetAcqurieGearSprite(m_pickedGearName);
			}

			// Player - Active Gear에 대한 Success Effect
			SuccessAcquireGear();

			if (m_pickedGearName != GearNames.None)
			{
				GlobalEvent<GearNames>.Send(GlobalEventType.UI_GEAR_NOTICE_OPEN, m_pickedGearName);
				DespawnUIGearDetails();
			}

			Operated();
		}

		public override void OnAnimatorOperateStateExit()
		{
			base.OnAnimatorOperateStateExit();

			// Details reappear after the operate state only when IsPlayingAnimation is already
			// false.
			if (TrySpawnUIGearDetails())
			{
				SpawnUIGearDetails();
			}
		}

		public override void Operated()
		{
			base.Operated();

			if (UseInfiniteOperation)
			{
				// 아래에서 Player와 Sensor에 대한 것을 처리하고 있지만,
				// 계속 접촉할 경우 다시 Operate 되지 않는 문제가 있기 때문에 처리합니다.
				m_isOperated = false;
			}
			// Clearing the flag lets the details popup show again.
			IsPlayingAnimation = false;
		}

		protected void PickGear()
		{
			// Candidates are all gears of the gacha's grade; on null or empty data nothing is
			// picked and any earlier pick stays.
			GearData[] gearDataArray = JsonDataManager.FindGearDataCloneWithType(GachaName.GachaGrade());
			if (gearDataArray == null || gearDataArray.Length == 0)
			{
				Log.Error("기어를 가져오지 못했습니다. Gacha: {0}", GachaName);
				return;
			}

			// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
			// Length - 1.
			int index = Random.Range(0, gearDataArray.Length);
			m_pickedGearData = gearDataArray[index];
			m_pickedGearTID = gearDataArray[index].TID;
			m_pickedGearName = gearDataArray[index].Name;

			if (IsShowPickedGear)
			{
				SetAcqurieGearSprite(m_pickedGearName);
			}
		}

		protected void AddGear()
		{
			GearData gearData = JsonDataManager.FindGearDataClone(m_pickedGearName);
			if (gearData == null)
			{
				return;
			}

			// Gears with a positive MaxLevel are stored, added the first time and upgraded after;
			// others are not stored and instead send PLAYER_GEAR_APPLIED with their TID.
			if (gearData.MaxLevel > 0)
			{
				if (GameApp.data.gear.ContainsKey(m_pickedGearName))
				{
					GameApp.data.gear.Upgrade(m_pickedGearName);
				}
				else
				{
					GameApp.data.gear.Add(m_pickedGearName);
				}
			}
			else
			{
				GlobalEvent<int>.Send(GlobalEventType.PLAYER_GEAR_APPLIED, m_pickedGearTID);
			}
		}

		private void SuccessAcquireGear()
		{
			if (ActiveGearRenderer != null)
			{
				ActiveGearRenderer.SetHitEffectColor(Color.white);
				ActiveGearRenderer.StartHitEffect(0.1f);
				ActiveGearRenderer.PunchScale1Rewind();
			}
		}

		private void FailureAcquireGear()
		{
			if (ActiveGearRenderer != null)
			{
				ActiveGearRenderer.SetHitEffectColor(Color.red);
				ActiveGearRenderer.StartHitEffect(0.1f);
				ActiveGearRenderer.PunchPosition1Rewind();
			}
		}

		private void SetAcqurieGearSprite(GearNames gearName)
		{
			// The sprite name is gear_icon_ plus the lower-case gear name; if no sprite is found
			// the current one stays.
			Sprite sprite = ResourceManager.LoadSprite($"gear_icon_{gearName.ToString().ToLower()}");
			if (sprite != null)
			{
				ActiveGearRenderer.SetSprite(sprite);
			}
		}

		public override void OnEnterPlayerSensor()
		{
			base.OnEnterPlayerSensor();

			if (TrySpawnUIGearDetails())
			{
				SpawnUIGearDetails();
			}
		}

		public override void OnExitPlayerSensor()
		{
			base.OnExitPlayerSensor();

			DespawnUIGearDetails();
		}

		private bool TrySpawnUIGearDetails()
		{
			// 기어가 획득한 이후 출력하지 않아야 하는 조건
			if (IsPlayingAnimation)
			{
				return false;
			}

			return true;
		}

		private void SpawnUIGearDetails()
		{
			// Details spawn only when a GearBoxSensor is assigned and a gear has been picked.
			if (GearBoxSensor != null)
			{
				if (m_pickedGearData != null)
				{
					UIDetails = ResourceManager.SpawnGearDetails(m_pickedGearData.Name, m_pickedGearData.Grade, UIDetailsPoint);
				}
			}
		}

		private void DespawnUIGearDetails()
		{
			if (UIDetails != null)
			{
				UIDetails.Despawn();
				UIDetails = null;
			}
		}
	}
}
