/*
 * Counts the normal, elite and boss monsters killed in a stage. The counters rise one at a time
 * and go back to zero through RemoveIngameData.
 */
using System;


namespace ObmeRix.Data.Game
{
    /// <summary> 스테이지 결과 데이터 </summary>
    [Serializable]
    public class GameDataResult
    {
        /// <summary> 처치한 몬스터 수 </summary>
        public int NumberOfMonsterKilled;
        /// <summary>
        /// Counted separately from NumberOfMonsterKilled by its own increase method, as is
        /// NumberOfBossKilled.
        /// </summary>
        public int NumberOfEliteKilled;
        public int NumberOfBossKilled;

        // 게임 상태

        /// <summary> 인게임상태였던 데이터를 초기화한다 </summary>
        public void RemoveIngameData()
        {
            NumberOfMonsterKilled = 0;
            NumberOfEliteKilled = 0;
            NumberOfBossKilled = 0;
        }

        public void IncreaseNumberOfMonsterKilled()
        {
            ++NumberOfMonsterKilled;
        }

        public void IncreaseNumberOfEliteKilled()
        {
            ++NumberOfEliteKilled;
        }

        public void IncreaseNumberOfBossKilled()
        {
            ++NumberOfBossKilled;
        }

        /// <summary>
        /// All counters start at 0, the same state RemoveIngameData leaves behind.
        /// </summary>
        public static GameDataResult CreateDefault()
        {
            return new GameDataResult
            {
                NumberOfMonsterKilled = 0,
                NumberOfEliteKilled = 0,
                NumberOfBossKilled = 0,
            };
        }
    }
}
