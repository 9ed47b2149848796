/*
 * Base for tutorial components; at init it logs an error with the hierarchy path when
 * TutorialName's enum name differs from TutorialNameString.
 */
namespace ObmeRix
{
    public class XTutorialBehaviour : XBehaviour
    {
        public TutorialNames TutorialName;

        public string TutorialNameString;

        protected override void OnInit()
        {
            base.OnInit();

            if (TutorialName.ToString() != TutorialNameString)
            {
                Log.Error("등록된 튜토리얼 타입과 스트링이 다릅니다. {0}, {1}\n{2}", LogString.ToLogString(TutorialName),
                    TutorialNameString, this.GetHierarchyPath());
            }
        }
    }
}
