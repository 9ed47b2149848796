/*
 * Risk-level NPC: its quest mark shows only before the HackRiskLevel tutorial is complete.
 * Operating opens the RiskLevel dialog with FloatyPoint, DefaultPrice and an affinity-scaled
 * discount, starts the camera process, and hides icons. Closing the dialog fires Operated, clears
 * m_isOperated so Rio can be used again, and restores icons and cameras.
 */
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix
{
    public class Rio : NPC
    {
        /// <summary>
        /// Sent to the dialog; this is separate from the inherited Price that base Operate spends.
        /// </summary>
        public int DefaultPrice = 300;
        public int DiscountPrice = 50;

        public override NpcNames NpcName
        {
            get
            {
                return NpcNames.Rio;
            }
        }

        public override TutorialNames TutorialName
        {
            get
            {
                return TutorialNames.HackRiskLevel;
            }
        }
        
        public override bool TryTalkInCompleted()
        {
            // The completed talk box is offered only while the stage risk level is at most 1.
            if (GameApp.data.stage.RiskLevel <= 1)
            {
                // 최초의 위험도 달성이 아니면 리오는 최초 대화 후 이곳에서 작동하지 않음.
                return base.TryTalkInCompleted();
            }
            return false;
        }

        protected override void OnCloseTalkbox()
        {
            // The tutorial is completed and the mark removed before the base close runs, so the
            // base close finds the tutorial already complete.
            if (CheckCompleteTutorial() == false)
            {
                CompleteTutorial();

                // 새로운 위험도 구매 퀘스트가
                // 생성되지 않도록 조치.
                DespawnExclamation();
            }

            base.OnCloseTalkbox();
        }

        public override void Operate()
        {
            base.Operate();
            
            ActivateProcess();
            OpenDialog();

            DespawnTalkInteraction();
            DespawnInteraction();
        }

        private void OpenDialog()
        {
            XDialog xDialog = DialogManager.Get(DialogNames.RiskLevel);
            if (xDialog != null)
            {
                object[] parameters = new object[] { FloatyPoint, DefaultPrice, GetDiscountPrice() };

                xDialog.Open();
                xDialog.Setup(parameters);
                xDialog.SetClosedCallback(OnClosedDialog);
                xDialog.SetFollowing(transform);
            }
        }

        /// <summary>
        /// Operated must run while m_isOperated is still true; clearing it afterwards lets
        /// TryOperate pass again.
        /// </summary>
        private void OnClosedDialog()
        {
            Operated();

            m_isOperated = false;

            SpawnInteraction();
            SpawnTalkInteraction();
            DeactiveProcess();
        }

        /// <summary>
        /// Example: DiscountPrice 50 with affinity 3 gives 150; affinity 0 gives 0.
        /// </summary>
        private int GetDiscountPrice()
        {
            return DiscountPrice * Affinity;
        }

        /// <summary>
        /// 추가 여부
        /// </summary>
        protected override bool TrySpawnExclamation()
        {
            // 튜토리얼 완료 전에만 Exclamation을 표시합니다.
            return !CheckCompleteTutorial();
        }

        public override bool TrySpawnInteraction()
        {
            if (CheckCompleteTutorial())
            {
                return base.TrySpawnInteraction();
            }

            return false;
        }

        /// <summary>
        /// Always true, so after a talk closes the talk icon is shown without TryTalk reconfiguring
        /// UITalkBox.
        /// </summary>
        public override bool TrySpawnTalkInteraction()
        {
            return true;
        }

    }
}
