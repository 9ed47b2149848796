/*
 * A core showcase that picks one of three core types at random when it starts and, once the player
 * pays, grants a random core of that type one second later. Operate marks the showcase used, hides
 * its prompts, announces the type, charges the price and starts ProcessAddCore. That coroutine
 * picks the core name and rolls its grade from the owned grade and the player's drop-rate stat. It
 * then stores the core and shows a floating message.
 */
using System.Collections;
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
    public class DoubleCoreShowcase : CoreShowcase
    {
        // 필요한 Transform 변수들은 생성 후 인스펙터에 할당해야 합니다.
        public Transform LevelTextPoint;

        protected override void OnStart()
        {
            base.OnStart();

            SetCoreType(PickCoreType());
            Spawn();
        }

        #region private 함수 - 재정의
        private CoreTypes PickCoreType()
        {
            var array = new CoreTypes[] { CoreTypes.Electric, CoreTypes.Ignition, CoreTypes.Frozen };
            // Random.Range with integer bounds excludes the upper bound, so the index is 0, 1 or
            // 2.
            return array[Random.Range(0, array.Length)];
        }

        public override bool TryOperate(PlayerCharacter player)
        {
            // The currency check runs only when the base check passes, since && stops at the first
            // false.
            return base.TryOperate(player) && GameApp.data.currency.TryUseWithUI(Currency, Price);
        }

        public override void Operate()
        {
            // The flag turns repeat calls into no-ops, so the price is charged and the core
            // granted once.
            if (m_isOperated == false)
            {
                m_isOperated = true;

                if (m_sensor != null)
                {
                    m_sensor.DespawnInteraction();
                    m_sensor.DespawnPriceInteraction();
                }

                GlobalEvent<CoreTypes>.Send(GlobalEventType.CORE_SHOWCASE_OPERATE, this.CoreType);

                GameApp.data.currency.Use(Currency, Price);
                CharacterManager.playerCharacter.PlayerAnimator.SelectCoreAnimation();

                StartCoroutine(ProcessAddCore());
            }
        }
        #endregion // private 함수 - 재정의

        private CoreNames PickCoreName()
        {
            var candidates = CoreEx.PickCoreCandidates(CoreType, 1);
            // Returns CoreNames.None when no candidate comes back; otherwise the single requested
            // candidate is converted to the enum.
            return candidates == null || candidates.Length < 1 ? CoreNames.None : candidates[0].IntToEnum32<CoreNames>();
        }

        private Grades GachaCoreGrade(CoreNames coreName, CoreTypes coreType)
        {
            var coreData = JsonDataManager.FindCoreDataClone(coreName);
            // A core with a custom grade in its data always gets that grade and skips the roll.
            if (coreData.CustomGrade != Grades.None)
            {
                return coreData.CustomGrade;
            }

            var minGrade = GetMinGrade(coreName);
            var epicGradeAddRate = CalculateEpicGradeAddRate(coreType);
            // When the type's drop-rate stat is zero or absent, the one-argument roll is used;
            // otherwise the rate is passed to the roll as an extra argument.
            return Mathf.Approximately(0.0f, epicGradeAddRate) ? GachaNames.Core.GachaGrade(minGrade) : GachaNames.Core.GachaGrade(minGrade, epicGradeAddRate);
        }

        private int GetMinGrade(CoreNames coreName)
        {
            // For a core the player already owns, its current grade is the roll's lower bound;
            // cores not yet owned start from Normal.
            if (GameApp.data != null && GameApp.data.core.ContainsKey(coreName))
            {
                var coreInstance = GameApp.data.core.Find(coreName);
                if (coreInstance != null)
                {
                    return coreInstance.Grade;
                }
            }

            return Grades.Normal.Enum32ToInt();
        }

        private float CalculateEpicGradeAddRate(CoreTypes coreType)
        {
            // Each of the three types reads its own drop-rate stat; any other type, a missing
            // player or a missing stat yields 0.
            if (CharacterManager.playerCharacter != null)
            {
                switch (coreType)
                {
                    case CoreTypes.Electric:
                        if (CharacterManager.playerCharacter.statSystem.ContainsKey(StatNames.ElectricCoreDropRate))
                        {
                            return CharacterManager.playerCharacter.statSystem.Find(StatNames.ElectricCoreDropRate).Value;
                        }
                        break;
                    case CoreTypes.Ignition:
                        if (CharacterManager.playerCharacter.statSystem.ContainsKey(StatNames.IgnitionCoreDropRate))
                        {
                            return CharacterManager.playerCharacter.statSystem.Find(StatNames.IgnitionCoreDropRate).Value;
                        }
                        break;
                    case CoreTypes.Frozen:
                        if (CharacterManager.playerCharacter.statSystem.ContainsKey(StatNames.FrozenCoreDropRate))
                        {
                            return CharacterManager.playerCharacter.statSystem.Find(StatNames.FrozenCoreDropRate).Value;
                        }
                        break;
                }
            }
            return 0.0f;
        }

        private void AddCore(CoreNames coreName, Grades selectedGrade)
        {
            if (GameApp.data.core.ContainsKey(coreName))
            {
                var coreTID = coreName.Enum32ToInt();
                var selectedGradeInt = selectedGrade.Enum32ToInt();
                var core = GameApp.data.core.Find(coreName);
                // An owned core is rewritten with the rolled grade and its level raised by two, so
                // level 3 becomes 5. A core not yet owned is added at the rolled grade.
                GameApp.data.core.Set(coreTID, selectedGradeInt, core.Level + 2);
            }
            else
            {
                GameApp.data.core.Add(coreName, selectedGrade);
            }
        }

        private void SpawnFloatyTextAddedCore(CoreNames coreName)
        {
            var coreNameString = StringGetter.GetCoreName(coreName);

            var color = ColorEx.ToTextColor(CoreType, 1.0f);
            var coreNameStringWithColor = coreNameString.ToColorString(color);

            // The Gain_Core string is used as a format whose {0} receives the colored core name.
            var contentFormat = JsonDataManager.FindStringClone("Gain_Core");
            XFloatyTextManager.Instance.SpawnContent(CharacterManager.playerCharacter.HUDPoint, string.Format(contentFormat, coreNameStringWithColor));
        }

        private void DeactiveLevelText()
        {
            if (LevelTextPoint != null)
            {
                LevelTextPoint.gameObject.SetActive(false);
            }
        }

        private IEnumerator ProcessAddCore()
        {
            // Granting happens one second after Operate, while the select-core animation started
            // there plays.
            yield return new WaitForSeconds(1.0f);

            var coreName = PickCoreName();
            var coreGrade = GachaCoreGrade(coreName, CoreType);

            AddCore(coreName, coreGrade);
            SpawnFloatyTextAddedCore(coreName);
            DeactiveLevelText();

            OnAddCore();
        }
    }
}
