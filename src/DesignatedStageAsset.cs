/*
 * Holds per-chapter stage counts and three XGacha objects for door-stage rewards.
 * PickDoorStageRewardType draws one reward type from the stored DoorStageRewardGacha. The core and
 * currency pickers each draw up to a requested number of distinct indices from the result of Clone
 * on their gacha. RefreshDoorStageReward refreshes all three stored gachas in place.
 */
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [CreateAssetMenu(fileName = "DesignatedStageAsset", menuName = "ObmeRix/Stage/DesignatedStageAsset", order = 2)]
    public class DesignatedStageAsset : ScriptableObject
    {
        public int[] ChapterStageCounts;
        public int[] ChapterCoreStageCounts;

        public CoreTypes coreType;
        public CurrencyNames currencyName;

        // 확률 정보
        public XGacha DoorStageRewardGacha = new XGacha();
        public XGacha DoorStageCoreGacha = new XGacha();
        public XGacha DoorStageCurrencyGacha = new XGacha();

        // Function
        public DoorStageRewardTypes PickDoorStageRewardType()
        {
            // A null gacha gives DoorStageRewardTypes.None. Otherwise the stored gacha itself is
            // refreshed and picked from.
            if (this.DoorStageRewardGacha != null)
            {
                this.DoorStageRewardGacha.Clone();
                this.DoorStageRewardGacha.Refresh();
                // The pick is shifted up by one before conversion: pick 0 becomes enum value 1,
                // and pick 2 becomes value 3.
                return (DoorStageRewardGacha.Pick() + 1).IntToEnum32<DoorStageRewardTypes>();
            }

            return DoorStageRewardTypes.None;
        }

        public int[] PickDoorStageCoreRewards(int rewardCount)
        {
            List<int> resultList = new List<int>();
            if (this.DoorStageCoreGacha != null)
            {
                XGacha gacha = this.DoorStageCoreGacha.Clone();
                gacha.Refresh();
                // The loop makes at most Probabilities.Length draws, so repeats can leave fewer
                // than rewardCount indices. With three probabilities and rewardCount 2, draws
                // 1,1,0 give {1,0}, but draws 1,1,1 give only {1}. A rewardCount of 0 or less
                // still returns the first index drawn. A null gacha gives an empty array.
                for (int i = 0; i < gacha.Probabilities.Length; ++i)
                {
                    int rewardIndex = gacha.Pick();
                    if (resultList.Contains(rewardIndex) == false)
                    {
                        resultList.Add(rewardIndex);
                        if (resultList.Count >= rewardCount)
                        {
                            break;
                        }
                    }
                }
            }

            return resultList.ToArray();
        }

        /// <summary>
        /// Same procedure as PickDoorStageCoreRewards, applied to DoorStageCurrencyGacha.
        /// </summary>
        public int[] PickDoorStageCurrencyRewards(int rewardCount)
        {
            List<int> resultList = new List<int>();
            if (this.DoorStageCurrencyGacha != null)
            {
                XGacha gacha = this.DoorStageCurrencyGacha.Clone();
                gacha.Refresh();
                for (int i = 0; i < gacha.Probabilities.Length; ++i)
                {
                    int rewardIndex = gacha.Pick();
                    if (resultList.Contains(rewardIndex) == false)
                    {
                        resultList.Add(rewardIndex);
                        if (resultList.Count >= rewardCount)
                        {
                            break;
                        }
                    }
                }
            }

            return resultList.ToArray();
        }

        /// <summary>
        /// Refreshes the stored gachas themselves, whereas the two reward pickers refresh their
        /// clones. Null gachas are skipped.
        /// </summary>
        public void RefreshDoorStageReward()
        {
            if (this.DoorStageRewardGacha != null)
            {
                this.DoorStageRewardGacha.Refresh();
            }

            if (this.DoorStageCoreGacha != null)
            {
                this.DoorStageCoreGacha.Refresh();
            }

            if (this.DoorStageCurrencyGacha != null)
            {
                this.DoorStageCurrencyGacha.Refresh();
            }
        }
    }
}
