namespace ObmeRix
{
    /// <summary>
    /// 튜토리얼 처리를 담당합니다.
    /// </summary>
    public class NPCTutorial : XBehaviour
    {
        public NPC Owner; // 이 컴포넌트를 소유하는 NPC

        public TutorialNames ConditionAppearanceTutorial = TutorialNames.None; //NPC 등장 조건 튜토리얼
        public string ConditionAppearanceTutorialString; //NPC 등장 조건 튜토리얼

        // MonoBehaviour - Start

        protected override void OnInit()
        {
            base.OnInit();

            // The enum and its string copy must name the same tutorial. A mismatch logs the
            // object's hierarchy path.
            if (ConditionAppearanceTutorial.ToString() != ConditionAppearanceTutorialString)
            {
                Log.Error(this.GetHierarchyPath());
            }
        }

        /// <summary>
        /// The NPC is hidden at start until its tutorial is completed. Nothing here shows it again
        /// later.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            //완료하지 못했다면..
            if (ConditionAppearanceTutorial != TutorialNames.None)
            {
                bool isTutorialComplete = GameApp.data.tutorial.IsComplete(ConditionAppearanceTutorial);
                if (isTutorialComplete == false)
                {
                    SetActive(false);
                }
            }
        }

        // MonoBehaviour - End
    }
}
