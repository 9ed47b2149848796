/*
 * Casts one 2D ray from the entity's position along Direction for Distance and applies this attack
 * to whatever the first hit resolves to as a target Vital. Execute only runs Apply, and Release
 * also stops the stored coroutine handle after the base release.
 */
using UnityEngine;

namespace ObmeRix
{
	public class AttackRaycastEntity : AttackEntity
    {
		public Vector2 Direction;

		private Coroutine m_continuousCoroutine;

        #region 스킬 메서드

		/// <summary>
		/// 공격을 활성화합니다.
		/// </summary>
		public override bool Apply()
        {
			var targetLayer = Owner.TargetLayer;
			var isDamageLayer = Owner.collisionController.collisionMask;
			// The mask joins the owner's target layer with its collision mask. Physics2D.Raycast
			// returns only the first hit, so a collider on the collision mask can stop the ray
			// before it reaches a target. Only targetLayer is used to look up the Vital.
			var layerMask = targetLayer | isDamageLayer;

			RaycastHit2D raycastHit = Physics2D.Raycast(transform.position, Direction, Distance, layerMask);

            // 충돌
            if (raycastHit.collider != null)
            {
				Vital targetVital = VitalManager.Instance.Find(raycastHit.collider, targetLayer);
                if (targetVital != null)
                {
                    if (TryAttackToTarget(targetVital, ChargeRate))
                    {
                        AddTarget(targetVital);
                    }
                }
            }

			OnApply();

			return true;
        }

		/// <summary>
		/// 공격을 실행합니다.
		/// </summary>
		public override bool Execute()
        {
			Apply();

			return true;
        }
		
		/// <summary>
		/// 공격을 비활성화 합니다.
		/// </summary>
		public override void Release()
        {
			base.Release();

			StopContinuousCoroutine();
        }
        #endregion

        #region Continuous Attack

		/// <summary>
		/// 독립체 스폰 홀딩을 종료합니다.
		/// </summary>
		private void StopContinuousCoroutine()
        {
			if (m_continuousCoroutine != null)
			{
				StopCoroutine(m_continuousCoroutine);
				m_continuousCoroutine = null;
			}
        }
        #endregion
    }
}
