/*
 * Spawns drop pickups described by a DropObjectData entry list, after an optional delay. In gacha
 * mode one weighted entry is spawned. Otherwise each entry is rolled against its own probability
 * and spawned through a coroutine, staggered by index. Each entry's total is raised by fixed and
 * rate bonuses, then split evenly across its pickup count. Those bonuses come from the owner's
 * stats, or, with no owner, from stage difficulty and CustomCharacterType. Gems are capped at five
 * visible pickups, with the rest added straight to the wallet.
 */
using System.Collections;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	public class DropObjectSpawner : XBehaviour
	{
		public Character Owner;
		public CharacterTypes CustomCharacterType;
		public DropObjectNames Name;
		public string DropObjectNameString;
		public int Level;
		public float DelayTime;
		public bool LoadDataOnStart;
		public DropObjectData Data;
		public XGacha Gacha = new XGacha();

		protected override void OnInit()
		{
			base.OnInit();

			if (Owner == null)
			{
				// Without an assigned owner, the nearest Character up the parent chain is used, if
				// any.
				Owner = ComponentEx.FindFirstParentCompnent<Character>(this);
			}
		}

		protected override void OnStart()
		{
			base.OnStart();

			if (LoadDataOnStart)
			{
				LoadDropObjectData();
			}
		}

		public void LoadDropObjectData()
		{
			// A name of None leaves Data as it is, whether it was set in the inspector or loaded
			// earlier.
			if (Name == DropObjectNames.None)
			{
				return;
			}

			Data = JsonDataManager.FindDropObjectDataClone(Name);
		}

		public void Spawn()
		{
			// A DelayTime of about zero spawns in this same call; otherwise DoSpawn runs once
			// after the delay.
			if (Mathf.Approximately(0f, DelayTime))
			{
				DoSpawn();
				return;
			}
			StartCoroutine(CoroutineEx.NextTimer(DelayTime, DoSpawn));
		}

		private void DoSpawn()
		{
			if (Data == null)
			{
				return;
			}

			// 뽑기를 사용하는 경우 
			if (Data.UseGacha)
			{
				Gacha.Set(Data.Probabilities);
				int index = Gacha.Pick();

				SpawnDropObject(index);
				return;
			}
			else
			{
				// 뽑기를 사용하지 않는 경우 
				for (int i = 0; i < Data.Types.Length; i++)
				{
					if (!CheckProbability(Data.Probabilities[i]))
					{
						continue;
					}

					// Unity cannot start a coroutine on an inactive object, so entries rolled
					// while the spawner is inactive are dropped.
					if (ActiveInHierarchy)
					{
						StartCoroutine(ProcessSpawnContinuous(i));
					}
				}
			}
		}

		protected IEnumerator ProcessSpawnContinuous(int index)
		{
			// The bonuses are read before the wait: a dying owner clears its buffs right after its drop starts.
			float rate = 1 + GetAdditionalValueRate(Data.Currencies[index]);
			int fixedValue = GetAdditionalFixedValue(Data.Currencies[index]);
			if (index != 0)
			{
				// Entry i waits i times the current frame time. Example: with a 0.016 s frame,
				// entry 2 waits 0.032 s and entry 0 spawns at once.
				float delay = Time.deltaTime * index;
				if (delay > 0)
				{
					yield return new WaitForSeconds(delay);
				}
			}

			SpawnDropObject(index, rate, fixedValue);
		}

		protected bool CheckProbability(float probability)
		{
			// Random.value lies in 0..1 inclusive, so a probability of 1 always passes.
			return Random.value <= probability;
		}

		protected void SpawnDropObject(int index)
		{
			// 추가 획득률 증가를 먼저 계산 
			float rate = 1 + GetAdditionalValueRate(Data.Currencies[index]);

			// 추가 정해진 값 증가를 계산
			int fixedValue = GetAdditionalFixedValue(Data.Currencies[index]);
			SpawnDropObject(index, rate, fixedValue);
		}

		protected void SpawnDropObject(int index, float rate, int fixedValue)
		{
			int count = Data.SpawnCounts[index];
			// A count of zero spawns nothing and also keeps the division below from dividing by
			// zero.
			if (count == 0)
			{
				return;
			}

			int totalValue = Data.TotalValues[index];

			// The bonus-adjusted total is rounded, then split by integer division. Example: total
			// 100, fixed 5, rate 1.2, count 4 gives 126 / 4 = 31 per pickup, so 2 are not handed
			// out.
			int value = Mathf.FloorToInt(Mathf.RoundToInt((totalValue + fixedValue) * rate) / count);

			// Type에 따른 드랍
			switch (Data.Types[index])
			{
				case DropObjectTypes.Currency:
					{
						if (Data.Currencies[index] == CurrencyNames.None)
						{
							break;
						}

						// 나누어 떨어지지 않으면 하나씩 보내고 나머지는 바로 저장하여준다
						if (Data.Currencies[index] == CurrencyNames.Gem)
						{
							// Gems pass the whole amount, count times value, and the gem routine
							// chooses its own piece size.
							StartCoroutine(SpawnCurrencyGem(count * value, position));
						}
						else
						{
							StartCoroutine(SpawnCurrencyNotGem(count, value, Data.Currencies[index], position));
						}
					}
					break;
				case DropObjectTypes.None:
					{
					}
					break;
				default:
					{
						// Other types load the prefab named after the lowercased type and set the
						// amount through SetValue, so subclass overrides run.
						StartCoroutine(SpawnNotCurrency(count, value, Data.Types[index], position));
					}
					break;
			}
		}

		private IEnumerator SpawnCurrencyGem(int spawnCount, Vector3 spawnPosition)
		{
			string prefabName = string.Format("dropobject_{0}", "gem");

			int value = 1;
			int remainder = 0;

			// spawnCount 만큼 소환하기에는 부담이 크다. 제한을 걸기로 합니다.
			// 추가로 루비(Gem) 획득시 화면에 파편이 이펙트를 비정상적으로 생성하는 경우가 있어.
			// 임의의 조건을 나누어서 처리합니다.
			// * 루비 생성의 최대 5번으로 제한하고 나머지 수량은 자동으로 획득처리  
			// * 나타나는 수량은 전체 개수의 20퍼센트(네캐릭터는 정해진 숫자만 표시) 
			// * 나머지 수량만큼은 바로 획득할 수 있도록 처리
			if (spawnCount > 5)
			{
				// Above five gems, five pickups each carry a fifth (rounded down) and the rest
				// goes directly to the wallet. Example: 23 gems gives five pickups of 4 plus 3
				// added at once.
				value = Mathf.FloorToInt(spawnCount * 0.2f);
				remainder = spawnCount - (value * 5);
			}

			int spawnedCount = 0;
			for (int i = 0; i < spawnCount; i++)
			{
				// Up to five, each pickup holds 1 gem; a spawn that returns null ends the loop at
				// that point.
				if (spawnedCount < 5)
				{
					DropObject go = ResourceManager.SpawnPrefab<DropObject>(prefabName, spawnPosition);
					if (go != null)
					{
						go.Value = value;
						spawnedCount++;
						yield return new WaitForEndOfFrame();
						continue;
					}
				}

				// 그 외에는 바로 획득 처리 
				if (remainder > 0)
				{
					GameApp.data.currency.Add(CurrencyNames.Gem, remainder);
				}
				break;
			}
		}

		private IEnumerator SpawnCurrencyNotGem(int spawnCount, int value, CurrencyNames currencyName, Vector3 spawnPosition)
		{
			string prefabName = string.Format("dropobject_{0}", currencyName.ToString().ToLower());

			// Pickups appear one per frame, all at the position captured when the spawn was
			// requested.
			for (int i = 0; i < spawnCount; i++)
			{
				DropObject go = ResourceManager.SpawnPrefab<DropObject>(prefabName, spawnPosition);
				if (go != null)
				{
					go.Value = value;
				}

				yield return new WaitForEndOfFrame();
			}
		}

		public IEnumerator SpawnNotCurrency(int spawnCount, int value, DropObjectTypes dropObjectType, Vector3 spawnPosition)
		{
			string prefabName = string.Format("dropobject_{0}", dropObjectType.ToString().ToLower());

			for (int i = 0; i < spawnCount; i++)
			{
				DropObject go = ResourceManager.SpawnPrefab<DropObject>(prefabName, spawnPosition);
				if (go != null)
				{
					go.SetValue(value);
				}

				yield return new WaitForEndOfFrame();
			}
		}

		/// <summary>
		/// Only gems get a rate bonus. The result is added to 1 by the callers, so 0 means no
		/// change and 0.5 means one and a half times.
		/// </summary>
		private float GetAdditionalValueRate(CurrencyNames currencyName)
		{
			if (currencyName == CurrencyNames.Gem)
			{
				if (Owner != null)
				{
					return Owner.statSystem.FindValue(StatNames.GemAcquisition);
				}
				else
				{
					// 소유자가 없다면 보스로 가정 (임시)
					int difficulty = GameApp.data.stage.GetDifficulty();
					// Without an owner, stage difficulty of zero or less gives no bonus, and only
					// Monster, Elite and Boss custom types read the first value of the difficulty
					// gem buff.
					if (difficulty <= 0)
					{
						return 0;
					}

					switch (CustomCharacterType)
					{
						case CharacterTypes.Monster:
						case CharacterTypes.Elite:
						case CharacterTypes.Boss:
							{
								float[] temporalValues = BuffEx.GetBuffStatValues(BuffNames.StageDifficultyGemAcquisition, 1, difficulty);
								if (temporalValues != null && 0 < temporalValues.Length)
								{
									return temporalValues[0];
								}
							}
							break;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// The owner's fixed bonus applies only to coins and chips. Without an owner, the first
		/// value of the matching difficulty buff is rounded to an int, and any other currency gets
		/// 0.
		/// </summary>
		private int GetAdditionalFixedValue(CurrencyNames currencyName)
		{
			if (Owner != null)
			{
				if (currencyName == CurrencyNames.Coin)
				{
					return Owner.statSystem.FindValueToInt(StatNames.FixedCoinAcquisition);
				}
				else if (currencyName == CurrencyNames.Chip)
				{
					return Owner.statSystem.FindValueToInt(StatNames.FixedChipAcquisition);
				}
			}
			else
			{
				// 소유자가 없다면 보스로 가정 (임시)
				int difficulty = GameApp.data.stage.GetDifficulty();
				if (difficulty <= 0)
				{
					return 0;
				}

				switch (CustomCharacterType)
				{
					case CharacterTypes.Monster:
					case CharacterTypes.Elite:
					case CharacterTypes.Boss:
						{
							float[] temporalValues = null;
							if (currencyName == CurrencyNames.Coin)
							{
								temporalValues = BuffEx.GetBuffStatValues(BuffNames.StageDifficultyCoinAcquisition, 1, difficulty);
							}
							if (currencyName == CurrencyNames.Chip)
							{
								temporalValues = BuffEx.GetBuffStatValues(BuffNames.StageDifficultyChipAcquisition, 1, difficulty);
							}

							if (temporalValues != null && 0 < temporalValues.Length)
							{
								return Mathf.RoundToInt(temporalValues[0]);
							}
							else
							{
								return 0;
							}
						}
				}
			}
			return 0;
		}
	}
}
