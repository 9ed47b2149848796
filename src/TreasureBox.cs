/*
 * Treasure box that drops objects from Spawner when its operate animation event fires. At start it
 * despawns if the reward was already taken, and otherwise disables its sensor until the battle has
 * ended.
 */
namespace ObmeRix
{
	public class TreasureBox : MapObject
	{
		public DropObjectSpawner Spawner;

		public DropObjectNames[] Candidates;

		public bool IsDespawned;

		protected override void OnStart()
		{
			base.OnStart();
			if (GameApp.data.progress.IsGetReward)
			{
				Despawn();
			}
			else if (!GameApp.data.progress.IsBattleEnd)
			{
				DeactiveSensor();
			}
		}

		public void SetTreasureCurrency(CurrencyNames currencyName)
		{
			// A currency of 0 is ignored. Otherwise value n selects Candidates[n-1], for example 2
			// selects Candidates[1], and values beyond the array leave the spawner unchanged.
			if (currencyName != 0)
			{
				int num = BitConvert.Enum32ToInt(currencyName);
				if (Candidates.Length > num - 1)
				{
					Spawner.Name = Candidates[num - 1];
					Spawner.LoadDropObjectData();
				}
			}
		}

		public bool TrySpawn()
		{
			// Spawning needs a box that has not despawned and a spawner with a nonzero Name.
			if (!IsDespawned && !(Spawner == null) && Spawner.Name != 0)
			{
				return true;
			}
			return false;
		}

		public override void Spawn()
		{
			base.Spawn();
			ActiveSensor();
		}

		public override void Despawn()
		{
			base.Despawn();
			IsDespawned = true;
		}

		public override void OnAnimationOperateEvent()
		{
			base.OnAnimationOperateEvent();
			if (Spawner != null)
			{
				Spawner.Spawn();
			}
			GlobalEvent.Send(GlobalEventType.TREASUREBOX_OPERATED);
			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.Reward);
		}
	}
}
