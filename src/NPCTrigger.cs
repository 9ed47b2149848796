/*
 * Raises inspector-assigned UnityEvents when a 2D collider with both the target tag and a layer in
 * the target mask enters or leaves this object's trigger.
 */
using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Serializable so the inspector can show and edit these event lists.
    /// </summary>
    [System.Serializable]
    public class NPCTriggerEnterEvent : UnityEngine.Events.UnityEvent { }
    [System.Serializable]
    public class NPCTriggerExitEvent : UnityEngine.Events.UnityEvent { }

    public class NPCTrigger : XBehaviour
    {
        public GameTags TargetTag;
        public LayerMask TargetLayerMask;
        public Collider2D TriggerCollider;

        public NPCTriggerEnterEvent OnEnter;
        public NPCTriggerEnterEvent OnExit;

        /// <summary>
        /// 트리거를 넘었을 때
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Both filters must pass; for example, a correctly tagged object on a layer outside
            // the mask is ignored.
            if (GameTag.CompareTag(collision, TargetTag) && GameLayer.Mask.IsInMask(collision.gameObject.layer, TargetLayerMask))
            {
                OnEnter?.Invoke();
            }
        }

        /// <summary>
        /// 트리거를 나올 때
        /// </summary>
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (GameTag.CompareTag(collision, TargetTag) && GameLayer.Mask.IsInMask(collision.gameObject.layer, TargetLayerMask))
            {
                OnExit?.Invoke();
            }
        }
    }
}
