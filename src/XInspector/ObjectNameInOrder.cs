/*
 * Renames each direct child of this object to the given base name followed by its position in
 * parentheses, counting from 0 or from 1.
 */
using UnityEngine;


namespace ObmeRix.XInspector
{
    public class ObjectNameInOrder : MonoBehaviour
    {
        // 순서대로 나열 할 오브젝트 이름
        public string objectName;

        // 인덱스를 0부터 시작할 지 여부
        public bool IsIndexFromZero;

        // 오브젝트 이름 순서대로 나열하기
        public void NameInOrder()
        {
            if (string.IsNullOrEmpty(objectName))
            {
                return;
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (IsIndexFromZero)
                {
                    child.name = string.Format("{0} ({1})", objectName, i);
                }
                else
                {
                    // With objectName Slot and one-based counting, the children become Slot (1),
                    // Slot (2) and so on, in hierarchy order.
                    child.name = string.Format("{0} ({1})", objectName, i + 1);
                }
            }
        }
    }
}
