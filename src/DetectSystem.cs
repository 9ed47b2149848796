/*
 * Picks a target for the owning Character using a 2D trigger collider, a box or a circle as chosen
 * by DetectArea. InitializeAttack must run before detection, because it sets the layer mask and
 * the character type that the trigger handlers and area queries filter on. A character of the
 * matching type that enters the trigger becomes the owner's target. When the current target
 * leaves, the target is cleared and DoDetect queries VitalManager over the same area for a
 * replacement. Lock and Unlock switch the colliders, and FixedUpdate turns an optional indicator
 * toward the current target.
 */
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class DetectSystem : XBehaviour, IDetectSystem
    {
        public enum Area
        {
            Box,
            Circle
        }

        public Area DetectArea;
        public float DetectAngle;
        public Transform IndicatorToTarget;
        public bool IsNotLosingTarget; // 범위를 벗어나도 타겟을 잃지 않음

        /// <summary>
        /// Angle from the owner to the last target found by DetectBox or DetectCircle. Trigger
        /// entries do not update it.
        /// </summary>
        public float AngleToTarget;
        public OnDetectCallback OnDetectCallback;

        private Character owner;
        private BoxCollider2D boxCollider2D;
        private CircleCollider2D circleCollider2D;

        private LayerMask detectMask;
        private CharacterTypes detectCharacterType;

        protected override void OnInit()
        {
            base.OnInit();

            // The owner is searched for upward from this object, so the component must sit under a
            // Character.
            owner = this.FindFirstParentCompnent<Character>();
            boxCollider2D = GetComponent<BoxCollider2D>();
            circleCollider2D = GetComponent<CircleCollider2D>();
        }

        // 대상의 레이어를 설정
        public void InitializeAttack()
        {
            detectMask = GameLayer.ConvertMask(owner.DataCharacter.TargetMask);
            detectCharacterType = owner.DataCharacter.TargetType;
        }

        // 값들을 초기화 (다른 작업이 필요할 경우만)
        public void ResetValues()
        {
            Unlock();
        }

        public bool CheckActive()
        {
            if (DetectArea == Area.Box)
            {
                return boxCollider2D.enabled;
            }
            return circleCollider2D.enabled;
        }

        /// <summary>
        /// Enables only the collider that matches DetectArea and disables the other, so at most one
        /// trigger is live.
        /// </summary>
        public void Unlock()
        {
            if (circleCollider2D != null)
            {
                circleCollider2D.enabled = (DetectArea == Area.Circle);
            }
            if (boxCollider2D != null)
            {
                boxCollider2D.enabled = (DetectArea == Area.Box);
            }
        }

        public void Lock()
        {
            if (circleCollider2D != null)
            {
                circleCollider2D.enabled = false;
            }
            if (boxCollider2D != null)
            {
                boxCollider2D.enabled = false;
            }
        }

        /// <summary>
        /// The indicator is hidden whenever the owner has no target. Otherwise it is rotated toward
        /// the target, taking FacingRight into account.
        /// </summary>
        public void FixedUpdate()
        {
            if (IndicatorToTarget == null)
            {
                return;
            }

            IndicatorToTarget.gameObject.SetActive(owner.TargetVital != null);
            if (owner.TargetVital != null)
            {
                AngleEx.RotateImmediateToTarget(IndicatorToTarget, owner.TargetVital.transform, owner.FacingRight);
            }
        }

        protected void OnTriggerEnter2D(Collider2D collision)
        {
            // 캐릭터
            Character character = CharacterManager.Instance.Find(collision);
            if (character == null)
            {
                return;
            }

            if (!CheckEqualCharacterType(character.Type, detectCharacterType))
            {
                return;
            }

            owner.SetTargetVital(character.MyVital);
            if (OnDetectCallback != null)
            {
                OnDetectCallback.Invoke();
            }
        }

        protected void OnTriggerExit2D(Collider2D collision)
        {
            // With IsNotLosingTarget set, leaving the area never clears the target.
            if (IsNotLosingTarget)
            {
                return;
            }

            Character character = CharacterManager.Instance.Find(collision);
            if (character == null)
            {
                return;
            }

            if (!CheckEqualCharacterType(character.Type, detectCharacterType))
            {
                return;
            }

            // Only the current target leaving causes a rescan. Other characters of the matching
            // type leaving are ignored.
            if (owner.TargetVital == character.MyVital)
            {
                owner.ResetTargetVital();
                DoDetect();
            }
        }

        /// <summary>
        /// A None candidate never matches. Besides an exact match, a Monster target type also
        /// accepts Elite, Boss and MidBoss. So with target Monster a Boss passes, but with target
        /// Boss a Monster does not.
        /// </summary>
        private bool CheckEqualCharacterType(CharacterTypes candidate, CharacterTypes target)
        {
            if (candidate != CharacterTypes.None)
            {
                if (candidate == target)
                {
                    return true;
                }

                if (target == CharacterTypes.Monster)
                {
                    if (candidate == CharacterTypes.Elite)
                    {
                        return true;
                    }
                    if (candidate == CharacterTypes.Boss)
                    {
                        return true;
                    }
                    if (candidate == CharacterTypes.MidBoss)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void OnDetect()
        {
            if (OnDetectCallback != null)
            {
                OnDetectCallback.Invoke();
            }
        }

        public void DoDetect()
        {
            switch (DetectArea)
            {
                case Area.Box:
                    {
                        DetectBox();
                        break;
                    }

                case Area.Circle:
                    {
                        DetectCircle();
                        break;
                    }

                default:
                    break;
            }
        }

        public void DetectBox()
        {
            // The query uses the collider's size and the mask from InitializeAttack, not the
            // physics trigger. Each non-null result is set as the target in turn and fires the
            // callback, so the last non-null entry is the one set last.
            Vital[] vitals = VitalManager.Instance.FindInArea(position, boxCollider2D.size, detectMask);
            for (int i = 0; i < vitals.Length; i++)
            {
                if (vitals[i] == null)
                {
                    continue;
                }

                owner.SetTargetVital(vitals[i]);
                SetAngleToTarget(vitals[i].transform);
                OnDetect();
            }
        }

        public void DetectCircle()
        {
            // Works the same as DetectBox, but with the circle's radius as the search area.
            Vital[] vitals = VitalManager.Instance.FindInArea(position, circleCollider2D.radius, detectMask);

            for (int i = 0; i < vitals.Length; i++)
            {
                if (vitals[i] == null)
                {
                    continue;
                }

                owner.SetTargetVital(vitals[i]);
                SetAngleToTarget(vitals[i].transform);
                OnDetect();
            }
        }

        private void SetAngleToTarget(Transform targetPoint)
        {
            if (owner == null)
            {
                return;
            }

            if (targetPoint == null)
            {
                return;
            }

            // The direction is normalised first, so only the direction from owner to target
            // affects the angle, not the distance.
            Vector2 directionToTarget = (targetPoint.position - owner.position).normalized;
            AngleToTarget = AngleEx.ToAngle(directionToTarget);
        }
    }

    /// <summary>
    /// A serializable UnityEvent subclass, so the detect callback can be assigned in the Unity
    /// inspector.
    /// </summary>
    [System.Serializable] public class OnDetectCallback : UnityEvent {  }
}
