/*
 * Decides whether a monster may teleport beside its current target, moves it there, and then runs
 * a cooldown. TryBlink checks the cooldown, the Blink stat, any active force velocity, that both
 * characters are grounded, and that a target exists. On success SetBlinkTargetPosition raycasts
 * next to the target to fill m_targetPosition; on failure that field is zeroed. StartBlink then
 * moves the owner to the stored point, skipping a zero point, and starts ProcessCooldownTime,
 * which holds IsCooldown true for CooldownTime seconds. The expected order is TryBlink followed by
 * StartBlink.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
    public class MonsterBlinkSystem : XBehaviour, IBlinkSystem
    {
        public float CooldownTime = 5f;
        public MonsterCharacter Owner;
        //---

        public bool IsCooldown;

        private Coroutine m_cooldownCoroutine;
        private Vector3 m_targetPosition;

        //================================================================================
        // PUBLIC

        public void OnSpawn()
        {
            IsCooldown = false;
        }

        public bool TryBlink()
        {
            bool canBlink = true;

            if (Owner == null)
            {
                Log.Error("Failed to blink. blink system`s owner is null. {0}", this.GetHierarchyPath());
                m_targetPosition = Vector3.zero;
                return false;
            }

            if (IsCooldown)
            {
                canBlink = false;
            }

            // A missing stat system does not block the blink. Only a stat system that lacks the
            // Blink key does.
            if (Owner.statSystem != null && !Owner.statSystem.ContainsKey(StatNames.Blink))
            {
                canBlink = false;
            }

            if (Owner.physicsController.CheckAppliedAnyForceVelocity())
            {
                canBlink = false;
            }

            if (!Owner.collisionController.IsGrounded)
            {
                canBlink = false;
            }

            if (Owner.TargetVital == null)
            {
                canBlink = false;
            }

            if (Owner.TargetVital != null && !Owner.TargetCharacter.collisionController.IsGrounded)
            {
                canBlink = false;
            }

            // When the ray below finds no matching ground, m_targetPosition keeps whatever it held
            // before this call.
            if (canBlink)
            {
                SetBlinkTargetPosition();
            }
            else
            {
                m_targetPosition = Vector3.zero;
            }

            return canBlink;
        }

        public void ChangeBlink(BlinkNames blinkName)
        {
            // NOTE: 몬스터는 대쉬 대상이 변경되지 않습니다. 
        }

        public void SetBlinkTargetPosition()
        {
            //1. 등록된 타겟을 가져옵니다.
            var targetCharacter = Owner.TargetVital.Owner;

            //2. 타겟의 기본 정보를 가져옵니다.
            var targetPosition = targetCharacter.position;
            var targetSize = targetCharacter.boxCollider2D.size;

            //  타겟 콜라이더 최수 지점과 최대 지점을 얻습니다.
            var targetMin = targetCharacter.boxCollider2D.bounds.min;
            var targetMax = targetCharacter.boxCollider2D.bounds.max;

            //  타겟이 착지 하고 있는 콜라이더를 얻습니다.
            var ceilingCollider = targetCharacter.collisionController.VerticalCollision;

            //  자신 캐릭터의 정보를 가져옵니다.
            var position = Owner.position;
            var offset = (Vector3)Owner.boxCollider2D.offset;
            // This holds the full size.y. The landing height calculation below halves it.
            var halfHeight = Owner.boxCollider2D.size.y;

            //3. 자신 높이 만큼 이동해야함으로 자신 size.y를 사용합니다. 
            RaycastHit2D rayHit = default;
            // If the monster is right of the target's left edge, the ray starts one target width
            // past the top-right corner; otherwise it starts one width past the bottom-left
            // corner. For example, with target bounds x 2..4 and the monster at x=5, the ray
            // starts at x=6. It casts 10 units down against the fixed layer mask.
            if (position.x > targetMin.x)
            {
                rayHit = Physics2D.Raycast(targetMax + new Vector3(targetSize.x, 0), Vector2.down, 10f, 256);
            }
            else
            {
                rayHit = Physics2D.Raycast(targetMin - new Vector3(targetSize.x, 0), Vector2.down, 10f, 256);
            }

            if (rayHit.collider != null)
            {
                // The hit is accepted only when it is the collider the target is standing on, so
                // the monster lands on the target's own surface.
                if (ceilingCollider == rayHit.collider)
                {
                    // This places the collider's bottom on the hit point. For example, with hit
                    // y=1, size.y=2 and offset.y=0.5, y = 1 + 1 − 0.5 = 1.5.
                    var targetPositionY = rayHit.point.y + halfHeight * 0.5f - offset.y;
                    m_targetPosition = new Vector3(rayHit.point.x, targetPositionY);
                }
            }
        }

        public void StartBlink()
        {
            Blink();
            StartBlinkCooldown();
        }

        public void Blink()
        {
            //1. 대상 타겟의 좌표를 얻습니다.
            if (VectorEx.IsZero(m_targetPosition))
            {
                // A zero vector means "no target", so a real target point at the world origin
                // would also be skipped.
                return;
            }

            //2. 새로운 위치로 이동합니다.
            Owner.position = m_targetPosition;
        }

        public void StartBlinkCooldown()
        {
            // A second start while the cooldown is running only logs an error and leaves the
            // running cooldown untouched.
            if (m_cooldownCoroutine == null)
            {
                m_cooldownCoroutine = StartCoroutine(this.ProcessCooldownTime());
            }
            else
            {
                Log.Error("Failed to blink. cooldownCoroutine is not null. owner: {0}, isCooldown: {1}", Owner.Name.ToLogString(), IsCooldown);
            }
        }

        public void StopBlink()
        {
            if (m_cooldownCoroutine != null)
            {
                // Stopping here leaves IsCooldown as it was. Only OnSpawn or the coroutine running
                // to its end set it back to false.
                StopCoroutine(m_cooldownCoroutine);
                m_cooldownCoroutine = null;
            }
        }

        //================================================================================
        // PRIVTE

        private IEnumerator ProcessCooldownTime()
        {
            // Clearing the handle at the end lets the next StartBlinkCooldown start a fresh
            // cooldown.
            IsCooldown = true;
            yield return new WaitForSeconds(CooldownTime);
            IsCooldown = false;
            m_cooldownCoroutine = null;
        }
    }
}
