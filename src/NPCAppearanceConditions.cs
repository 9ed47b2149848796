using UnityEngine;

namespace ObmeRix
{
    public class NPCAppearanceConditions : XBehaviour
    {
        public NPC Owner;                       // 이 컴포넌트를 소유하는 NPC

        [SerializeField]
        public CharacterNames IgnorePlayerCharacterName = CharacterNames.None; //건너 뛰는 플레이어 캐릭터 이름
        [SerializeField]
        public TutorialNames ConditionAppearanceTutorial = TutorialNames.None; //NPC 등장 조건 튜토리얼
        [SerializeField]
        public StageNames ConditionClearStage = StageNames.None; //NPC 등장 조건 스테이지 클리어

        [SerializeField]
        public string IgnorePlayerCharacterNameString; //건너 뛰는 플레이어 캐릭터 이름
        [SerializeField]
        public string ConditionAppearanceTutorialString; //NPC 등장 조건 튜토리얼
        [SerializeField]
        public string ConditionClearStageString; //NPC 등장 조건 스테이지 클리어

        /// <summary>
        /// Zero means no affinity requirement. Any other value is a minimum score, so 3 needs a
        /// stored affinity of 3 or more.
        /// </summary>
        public int Affinity = 0;

        #region GlobalEvent

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();
            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
            GlobalEvent<int>.Register(GlobalEventType.PLAYER_AFFINITY_CHANGED, OnPlayerAffinityChanged);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();
            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
            GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_AFFINITY_CHANGED, OnPlayerAffinityChanged);
        }

        #endregion // GlobalEvent

        #region Global Event

        protected void OnPlayerCharacterSpawned()
        {
            Refresh();
        }

        /// <summary>
        /// Only affinity changes for this NPC's TID trigger a re-check.
        /// </summary>
        private void OnPlayerAffinityChanged(int npcTID)
        {
            if (Owner.TID == npcTID)
            {
                Refresh();
            }
        }

        #endregion // Global Event

        /// <summary>
        /// Spawn is called only while the NPC is inactive, but Despawn is called on every failed
        /// check, even when the NPC is already hidden.
        /// </summary>
        private void Refresh()
        {
            //등장 조건 체크
            bool isEnabled = CheckAppearanceConditions();

            if (isEnabled)
            {
                if (Owner.ActiveInHierarchy == false)
                {
                    Owner.Spawn();
                }
            }
            else
            {
                Owner.Despawn();
            }
        }

        /// <summary>
        /// 등장 조건 체크
        /// </summary>
        public bool CheckAppearanceConditions()
        {
            //튜토리얼 체크
            bool result1 = CheckCompleteTutorial();
            if (result1 == false)
            {
                return false;
            }

            //스테이지 클리어 여부 체크 NPC 등장 조건
            bool result2 = CheckClearStage();
            if (result2 == false)
            {
                return false;
            }

            //호감도 체크
            bool result3 = CheckAffinity();
            if (result3 == false)
            {
                return false;
            }

            //건너 뛰는 플레이어 캐릭터 체크
            if (CheckIgnorePlayerCharacter())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 건너 뛰는 플레이어 캐릭터 체크
        /// </summary>
        private bool CheckIgnorePlayerCharacter()
        {
            if (IgnorePlayerCharacterName == CharacterNames.None)
            {
                return false;
            }

            if (GameApp.data.character.CurrentCharacterName == IgnorePlayerCharacterName)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 완료했는 튜토리얼인지 체크 튜토리얼 체크
        /// </summary>
        private bool CheckCompleteTutorial()
        {
            if (ConditionAppearanceTutorial == TutorialNames.None)
            {
                // 데이터가 없을 때는 기본 리턴 true
                return true;
            }

            return GameApp.data.tutorial.IsComplete(ConditionAppearanceTutorial);
        }

        /// <summary>
        /// 스테이지 클리어 여부 체크
        /// </summary>
        private bool CheckClearStage()
        {
            if (ConditionClearStage == StageNames.None)
            {
                // 데이터가 없을 때는 기본 리턴 true
                return true;
            }

            return GameApp.data.stage.CheckClearedStage(ConditionClearStage);
        }

        /// <summary>
        /// 호감도 체크
        /// </summary>
        private bool CheckAffinity()
        {
            if (Affinity == 0)
            {
                return true;
            }

            // An NPC with no affinity record never appears while a requirement is set.
            if (GameApp.data.affinity.ContainsKey(Owner.Name) == false)
            {
                // 데이터가 없을 때는 기본 리턴 false
                return false;
            }

            if (GameApp.data.affinity.FindAffinity(Owner.Name) >= Affinity)
            {
                return true;
            }

            return false;
        }
    }
}
