/*
 * Adds stage-difficulty buffs to the owning character when Initialize is called. The buff set
 * depends on the character type, and the stage's difficulty value is passed to every buff.
 */
using UnityEngine;

namespace ObmeRix
{
    public class CharacterDifficultySystem : XBehaviour
    {
        public Character Owner;


        /// <summary>
        /// Returns without adding anything when there is no owner or the owner has no buff system.
        /// </summary>
        public void Initialize()
        {
            if (Owner == null)
            {
                return;
            }

            if (Owner.buffSystem == null)
            {
                return;
            }

            int difficulty = GameApp.data.stage.GetDifficulty();
            // Difficulty 0 adds no buffs. Any other value, negatives included, is passed unchanged
            // as the third argument of each Add call below.
            if (difficulty == 0)
            {
                return;
            }

            // Players get one buff, monsters one, elites and bosses three each. MidBoss and any
            // type not listed get none, because the switch has no default.
            switch (Owner.Type)
            {
                case CharacterTypes.Player:
                    Owner.buffSystem.Add(BuffNames.StageDifficultyRiskLevelChargeSpeed, 1, difficulty);
                    break;
                case CharacterTypes.Monster:
                    Owner.buffSystem.Add(BuffNames.StageDifficultyGemAcquisition, 1, difficulty);
                    break;
                case CharacterTypes.Elite:
                    Owner.buffSystem.Add(BuffNames.StageDifficultyGemAcquisition, 1, difficulty);
                    Owner.buffSystem.Add(BuffNames.StageDifficultyEliteAttackDamage, 1, difficulty);
                    Owner.buffSystem.Add(BuffNames.StageDifficultyCoinAcquisition, 1, difficulty);
                    break;
                case CharacterTypes.Boss:
                    Owner.buffSystem.Add(BuffNames.StageDifficultyGemAcquisition, 1, difficulty);
                    Owner.buffSystem.Add(BuffNames.StageDifficultyBossAttackDamage, 1, difficulty);
                    Owner.buffSystem.Add(BuffNames.StageDifficultyChipAcquisition, 1, difficulty);
                    break;
                case CharacterTypes.MidBoss:
                    break;
            }
        }
    }
}
