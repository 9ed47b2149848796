/*
 * Spawns drop-object prefabs at a position for currencies or other drop types. Prefabs are loaded
 * by names built from the enum's lowercased text, and each spawned object's value is set. Gems are
 * handled separately: the total amount is spread over at most five gem drops, and any remainder is
 * credited straight to the player's currency.
 */
using UnityEngine;

namespace ObmeRix
{
    public static class DropObjectEx
    {
        public static void SpawnCurrency(int spawnCount, int value, CurrencyNames currencyName, Vector3 spawnPosition)
        {
            if (currencyName == CurrencyNames.None)
            {
                return;
            }

            // 보석이 아니면 일반 재화로 생성 후 반환
            if (currencyName != CurrencyNames.Gem)
            {
                SpawnCurrencyNotGem(spawnCount, value, currencyName, spawnPosition);
                return;
            }

            // For gems, count and value are multiplied into one total, so 3 drops worth 4 each
            // become 12 gems.
            SpawnCurrencyGem(spawnCount * value, spawnPosition);
        }

        private static void SpawnCurrencyGem(int spawnCount, Vector3 spawnPosition)
        {
            string prefabName = string.Format("dropobject_gem");
            int value = 1;
            int remainCoin = 0;
            {
                // Up to 5 gems, each drops singly at value 1. Above that, each of the five drops
                // is worth a fifth of the total, rounded down. Example: 32 gives value 6 and
                // remainCoin 32 - 30 = 2.
                if (spawnCount > 5)
                {
                    value = Mathf.FloorToInt(spawnCount * 0.2f); // 30개면 value = 6이 됨
                    remainCoin = spawnCount - (value * 5);
                }
            }

            int currencyCount = 0;
            for (int i = 0; i < spawnCount; i++)
            {
                if (currencyCount < 5)
                {
                    DropObject prefab = ResourceManager.SpawnPrefab<DropObject>(prefabName, spawnPosition);
                    if (prefab != null)
                    {
                        prefab.Value = value;
                        currencyCount++;

                        continue;
                    }
                }

                // Reached once five drops exist or a spawn returns null. A positive remainder is
                // credited directly to the Gem balance, and the loop ends either way.
                if (remainCoin > 0)
                {
                    GameApp.data.currency.Add(CurrencyNames.Gem, remainCoin);
                    return;
                }
                else
                {
                    // 더이상 생성할 수 없는 것 같아서 종료
                    break;
                }
            }
        }

        private static void SpawnCurrencyNotGem(int spawnCount, int value, CurrencyNames currencyName, Vector3 spawnPosition)
        {
            // The prefab name comes from the lowercased enum name, and every drop carries the full
            // per-drop value.
            string prefabName = string.Format("dropobject_{0}", currencyName.ToString().ToLower());

            for (int i = 0; i < spawnCount; i++)
            {
                DropObject prefab = ResourceManager.SpawnPrefab<DropObject>(prefabName, spawnPosition);

                if (prefab != null)
                {
                    prefab.Value = value;
                }
            }
        }
        public static void SpawnNotCurrency(int spawnCount, int value, DropObjectTypes dropObjectType, Vector3 spawnPosition)
        {
            if (dropObjectType == DropObjectTypes.None)
            {
                return;
            }

            string prefabName = string.Format("dropobject_{0}", dropObjectType.ToString().ToLower());

            for (int i = 0; i < spawnCount; i++)
            {
                DropObject prefab = ResourceManager.SpawnPrefab<DropObject>(prefabName, spawnPosition);
                if (prefab != null)
                {
                    // Non-currency drops receive their value through SetValue rather than the
                    // Value property.
                    prefab.SetValue(value);
                }
            }
        }
    }
}
