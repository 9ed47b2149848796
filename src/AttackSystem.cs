/*
 * Drives a character's attacks by forwarding each request to a single WeaponEntity. It picks which
 * AttackEntity to use by attack type and by one of three combo counters: normal, skill and dash.
 * LoadData must run after OnInit has resolved Owner. It loads the weapon data named by the owner's
 * weapon system, then sizes all three counters from that data and from the weapon entity's skill
 * and dash arrays. Range, attackability and cooldown queries return false, and the getters return
 * null or 0, when no weapon entity or matching attack entity exists. A coroutine timer can send
 * the normal-attack counter back to its first step after a set idle time.
 */
using System.Collections;
using UnityEngine;
using ObmeRix.Data;
using ObmeRix.UI;

namespace ObmeRix
{
	/// <summary>
	/// 캐릭터의 공격에 대한 전반적인 기능을 관리합니다.
	/// 
	/// 무기에 따라서 다른 공격 방식을 가지고 있다.
	///    => 일반공격, 차지공격, 스킬공격, 대시공격, 보조무기공격
	/// 
	/// </summary>
	public class AttackSystem : XBehaviour
	{
		/// <summary>
		/// Filled in OnInit from the first parent Character when left unassigned. Error logs and
		/// RefreshMaxAttackOrder read its Name and statSystem, so it must be set before LoadData
		/// runs.
		/// </summary>
		public Character Owner;

		/// <summary>
		/// Taken from the owner's TargetVital transform in OnInit, and only when that vital exists;
		/// nothing in this class refreshes it afterwards.
		/// </summary>
		public Transform TargetTM;

		public WeaponEntity WeaponEntity;

		/// <summary>
		/// Combo counters. The normal-attack counter picks the entity for DoAttack and for the
		/// range and cooldown checks. SkillAttackOrder is read by the skill animation events.
		/// DashAttackOrder is read by the parameterless dash start and dash cooldown check.
		/// </summary>
		public Order WeaponAttackOrder = new Order();
		public Order SkillAttackOrder = new Order();
		public Order DashAttackOrder = new Order();

		/// <summary>
		/// 마지막 공격 이후로 경과한 시간이 특정 시간보다 크면 첫번째 콤보로 돌아갑니다.
		/// </summary>
		public float ResetAttackOrderCooldownTime;
		/// <summary>
		/// Seconds accumulated by the reset-timer coroutine; set back to zero at the start of each
		/// timer run.
		/// </summary>
		protected float m_resetAttackOrderElapsedTime;
		protected float m_distanceToTarget;
		protected float m_chargeValue;
		protected Coroutine m_resetAttackOrderCoroutine;
		protected IEnumerator skillHoldingCoroutine;

		[HideInInspector]
		public WeaponData DataWeapon;

		/// <summary>
		/// Runs base initialisation first, then fills Owner and TargetTM; an Owner assigned in
		/// advance is kept as is.
		/// </summary>
		protected override void OnInit()
		{
			base.OnInit();

			if (Owner == null)
			{
				Owner = this.FindFirstParentCompnent<Character>();
			}

			if (Owner != null && Owner.TargetVital != null)
			{
				TargetTM = Owner.TargetVital.transform;
			}
		}

		public override void LoadData()
		{
			// 무기 데이터 초기화
			LoadWeaponData(Owner.weaponSystem.WeaponName);
			// Must follow the weapon-data load, because the normal-attack maximum is derived from
			// DataWeapon. With a None weapon name, DataWeapon is not reassigned.
			RefreshMaxOrder();
		}

		/// <summary>
		/// 대상이 현재 설정 되어 있는 무기의 유요한 공격 범위 내에 있는지 리턴합니다.
		/// </summary>
		public virtual bool CheckTargetInAttackableArea()
		{
			if (WeaponEntity == null)
			{
				Log.Error("현재 무기 독립체를 설정하지 않았습니다. Owner: {0}", Owner.Name.ToLogString());
				return false;
			}

			// Only the entity at the current normal combo step is tested, so the answer can change
			// as the combo advances.
			AttackEntity attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.Attack, WeaponAttackOrder.current);
			if (attackEntity == null)
			{
				return false;
			}

			bool result = attackEntity.CheckTargetInArea();
			return result;
		}

		/// <summary>
		/// 대상이 각각의 가능 범위 내에 있는지 리턴합니다.
		/// </summary>
		public virtual bool CheckTargetInAttackableArea(int attackOrder)
		{
			if (WeaponEntity != null)
			{
				AttackEntity attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.Attack, attackOrder);
				if (attackEntity != null)
				{
					return attackEntity.CheckTargetInArea();
				}
			}
			else
			{
				Log.Error("현재 무기 독립체를 설정하지 않았습니다. Owner: {0}", Owner.Name.ToLogString());
			}

			return false;
		}

		/// <summary>
		/// 현재 무기로 공격을 할 수 있는지 리턴합니다.
		/// </summary>
		public virtual bool CheckAttackable()
		{
			if (WeaponEntity != null)
			{
				// Looks up the Attack entity by type only, with no order, unlike the range check,
				// which uses the current combo step.
				AttackEntity attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.Attack);
				if (attackEntity != null)
				{
					return attackEntity.CheckAttackable();
				}
			}

			return false;
		}

		/// <summary>
		/// Fires the current combo step without advancing it; the counter moves only through
		/// NextCurrentAttackOrder or the Set methods.
		/// </summary>
		public virtual void DoAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.WeaponAttack(WeaponAttackOrder.current);
			}
		}

		/// <summary>
		/// Fires the given step directly, bypassing WeaponAttackOrder.
		/// </summary>
		public virtual void DoAttack(int index)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.WeaponAttack(index);
			}
		}

		public virtual void StopAttack(int index)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StopWeaponAttack(index);
			}
		}

		public virtual void StopNormalAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StopNormalAttackAll();
			}
		}

		public virtual void DoAirAttack(int index)
		{
		}

		public virtual void DoCharge(float charge)
		{
			m_chargeValue = charge;
		}

		public virtual void DoChargeAttack()
		{
		}

		public virtual void DoChargeMaxAttack()
		{
		}

		public virtual void StopChargeAttack()
		{
		}

		public virtual bool StartSkillAttack(int order)
		{
			return false;
		}

		public virtual void StopSkillAttack()
		{
		}

		public virtual void StopSkillAttack(int order)
		{
		}

		public virtual void StopSkillAttackAll()
		{
		}

		/// <summary>
		/// The parameterless parrying, dying, force-jump and dive methods below all use order 0
		/// rather than any counter.
		/// </summary>
		public virtual void DoParryingAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.DoParryingAttack(0);
			}
		}

		public virtual void DoParryingAttack(int order)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.DoParryingAttack(order);
			}
		}

		public virtual void DoDyingAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.DoDyingAttack(0);
			}
		}

		public virtual void DoDyingAttack(int order)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.DoDyingAttack(order);
			}
		}

		public virtual void StartDashAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StartDashAttack(DashAttackOrder.current);
			}
		}

		public virtual void StartDashAttack(int order)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StartDashAttack(order);
			}
		}

		public void StopDashAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StopDashAttackAll();
			}
		}

		public void StopDashAttack(int index)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StopDashAttack(index);
			}
		}

		public virtual void DoForceJumpAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StartForceJumpAttack(0);
			}
		}
		public virtual void DoForceJumpAttack(int order)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StartForceJumpAttack(order);
			}
		}

		public virtual void StopForceJumpAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StopForceJumpAttack(0);
			}
		}
		public virtual void StopForceJumpAttack(int order)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StopForceJumpAttack(order);
			}
		}

		public virtual void DoDiveAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StartDiveAttack(0);
			}
		}
		public virtual void DoDiveAttack(int order)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StartDiveAttack(order);
			}
		}

		public virtual void StopDiveAttack()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StopDiveAttack(0);
			}
		}
		public virtual void StopDiveAttack(int order)
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.StopDiveAttack(order);
			}
		}

		public virtual void SubweaponFire()
		{
		}

		/// <summary>
		/// 일반공격 애니메이션 이벤트 - 시작
		/// </summary>
		public virtual void OnAttackAnimationStart()
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.Attack, WeaponAttackOrder.current);
				if (attackEntity != null)
				{
					attackEntity.ApplyAnimationStartFV();
				}
			}
		}

		/// <summary>
		/// 스킬공격 애니메이션 이벤트 - 시작
		/// </summary>
		public virtual void OnSkillAnimationStart()
		{
			AttackEntity attackEntity = GetAttackEntity(CharacterAttackTypes.Skill, SkillAttackOrder.current);
			if (attackEntity == null)
			{
				return;
			}

			attackEntity.ApplyAnimationStartFV();
		}

		/// <summary>
		/// 스킬공격 애니메이션 이벤트 - 끝
		/// </summary>
		public virtual void OnSkillAnimationEnd()
		{
			// Skill attacks are stopped first, then the exit cooldown starts on the step still
			// held in SkillAttackOrder.
			StopSkillAttackAll();

			AttackEntity attackEntity = GetAttackEntity(CharacterAttackTypes.Skill, SkillAttackOrder.current);
			if (attackEntity != null)
			{
				attackEntity.StartCooldown(CooldownTypes.AnimationExit);
			}
		}

		/// <summary>
		/// 대시공격 애니메이션 이벤트 - 시작
		/// </summary>
		public virtual void OnDashAnimationStart()
		{
			// Every dash entity gets its start effect, whatever the current DashAttackOrder is.
			AttackEntity[] attackEntities = WeaponEntity.GetAttackEntities(CharacterAttackTypes.DashAttack);
			if (attackEntities != null)
			{
				for (int i = 0; i < attackEntities.Length; i++)
				{
					attackEntities[i].ApplyAnimationStartFV();
				}
			}
		}

		/// <summary>
		/// These getters forward to the weapon entity and return null, or 0 for the length, without
		/// logging when none is assigned.
		/// </summary>
		public AttackEntity GetAttackEntity(HitmarkNames hitmarkName)
		{
			if (WeaponEntity != null)
			{
				return WeaponEntity.GetAttackEntity(hitmarkName);
			}

			return null;
		}

		public AttackEntity GetAttackEntity(CharacterAttackTypes characterAttack)
		{
			if (WeaponEntity != null)
			{
				return WeaponEntity.GetAttackEntity(characterAttack);
			}

			return null;
		}

		public AttackEntity GetAttackEntity(CharacterAttackTypes characterAttack, int order)
		{
			if (WeaponEntity != null)
			{
				return WeaponEntity.GetAttackEntity(characterAttack, order);
			}

			return null;
		}

		public AttackEntity[] GetAttackEntities(CharacterAttackTypes characterAttack)
		{
			if (WeaponEntity != null)
			{
				return WeaponEntity.GetAttackEntities(characterAttack);
			}

			return null;
		}

		public int GetAttackEntitiesLength(CharacterAttackTypes characterAttack)
		{
			if (WeaponEntity != null)
			{
				return WeaponEntity.GetAttackEntitesLength(characterAttack);
			}

			return 0;
		}

		/// <summary>
		/// Cooldown checks return true while an entity is cooling down. They return false both when
		/// it is ready and when no weapon or entity is found, so a missing entity reads as not on
		/// cooldown.
		/// </summary>
		public virtual bool CheckAttackCooldown()
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.Attack, WeaponAttackOrder.current);
				if (attackEntity != null)
				{
					return attackEntity.IsCooldown;
				}
			}

			return false;
		}

		public virtual bool CheckAttackCooldown(int order)
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.Attack, order);
				if (attackEntity != null)
				{
					return attackEntity.IsCooldown;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true as soon as any one skill entity of the weapon is cooling down, regardless
		/// of SkillAttackOrder.
		/// </summary>
		public virtual bool CheckSkillCooldown()
		{
			if (WeaponEntity != null)
			{
				foreach (var attackEntity in WeaponEntity.GetAttackEntities(CharacterAttackTypes.Skill))
				{
					if (attackEntity.IsCooldown)
					{
						return true;
					}
				}
			}

			return false;
		}

		public virtual bool CheckSkillCooldown(int order)
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.Skill, order);
				if (attackEntity != null)
				{
					return attackEntity.IsCooldown;
				}
			}

			return false;
		}

		/// <summary>
		/// The sub-weapon check here, like the force-jump check below, asks for the entity by type
		/// only, with no order.
		/// </summary>
		public virtual bool CheckSubWeaponCooldown()
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.SubWeapon);
				if (attackEntity != null)
				{
					return attackEntity.IsCooldown;
				}
			}

			return false;
		}

		public virtual bool CheckSubWeaponCooldown(int order)
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.SubWeapon, order);
				if (attackEntity != null)
				{
					return attackEntity.IsCooldown;
				}
			}

			return false;
		}

		public virtual bool CheckDashAttackCooldown()
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.DashAttack, DashAttackOrder.current);
				if (attackEntity != null)
				{
					return attackEntity.IsCooldown;
				}
			}

			return false;
		}

		public virtual bool CheckDashAttackCooldown(int order)
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.DashAttack, order);
				if (attackEntity != null)
				{
					return attackEntity.IsCooldown;
				}
			}

			return false;
		}

		public virtual bool CheckForceJumpCooldown()
		{
			if (WeaponEntity != null)
			{
				var attackEntity = WeaponEntity.GetAttackEntity(CharacterAttackTypes.ForceJumpAttack);
				if (attackEntity != null)
				{
					return attackEntity.IsCooldown;
				}
			}

			return false;
		}

		/// <summary>
		/// The same progress bar is handed to every entity of the given attack type.
		/// </summary>
		public void SetCooldownProgressBar(CharacterAttackTypes characterAttack, UICooldownProgressBar progressBar)
		{
			AttackEntity[] attackEntities = WeaponEntity.GetAttackEntities(characterAttack);
			if (attackEntities == null)
			{
				return;
			}

			for (int i = 0; i < attackEntities.Length; i++)
			{
				attackEntities[i].SetCooldownProgressBar(progressBar);
			}
		}

		/// <summary>
		/// Weapon entities are initialised before their damage values are set.
		/// </summary>
		public virtual void Initialize()
		{
			InitializeAttackEntites();
			InitializeDamageValue();
		}

		/// <summary>
		/// 독립체를 초기화합니다.
		/// </summary>
		public void InitializeAttackEntites()
		{
			// Logs an error and skips initialisation when no weapon entity is assigned.
			if (WeaponEntity != null)
			{
				WeaponEntity.InitializeWeapon();
			}
			else
			{
				Log.Error("무기 독립체를 설정하지 않았습니다. Owner: {0}", Owner.Name.ToLogString());
			}
		}

		/// <summary>
		/// 공격 독립체의 데미지 값을 초기화합니다.
		/// </summary>
		public void InitializeDamageValue()
		{
			if (WeaponEntity != null)
			{
				WeaponEntity.InitializeDamageValue();
			}
			else
			{
				Log.Error("무기 독립체를 설정하지 않았습니다. Owner: {0}", Owner.Name.ToLogString());
			}
		}

		/// <summary>
		/// 무기 데이터를 로드합니다.
		/// </summary>
		/// <param name="weaponName"></param>
		public void LoadWeaponData(WeaponNames weaponName)
		{
			// A None name leaves DataWeapon as it was, which may be null or the data of an earlier
			// weapon.
			if (weaponName != WeaponNames.None)
			{
				DataWeapon = JsonDataManager.FindWeaponDataClone(weaponName);
			}
		}

		/// <summary>
		/// 찾는 무기의 무기 독립체 정보를 리턴합니다.
		/// </summary>
		public WeaponEntity FindWeaponEntity(WeaponNames weaponName)
		{
			// Returns the one held weapon entity only when weapon data is loaded and the names
			// match; any other name gives null.
			if (DataWeapon != null)
			{
				if (weaponName == WeaponEntity.WeaponName)
				{
					return WeaponEntity;
				}
			}

			return null;
		}

		/// <summary>
		/// Routes messages to AssetManager under the Attack log category.
		/// </summary>
		private void LogInfo(string format, params object[] args)
		{
			AssetManager.LogInfo(LogInfoTypes.Attack, format, args);
		}

		private void LogWarning(string format, params object[] args)
		{
			AssetManager.LogWarning(LogInfoTypes.Attack, format, args);
		}

		private void RefreshMaxOrder()
		{
			RefreshMaxAttackOrder();
			RefreshMaxSkillOrder();
			RefreshMaxDashOrder();
		}

		#region WeaponAttackOrder 와 관련된 '일반공격' -------

		/// <summary>
		/// 일반 공격 순서를 처음으로 되돌립니다.
		/// </summary>
		public void SetFirstAttackOrder()
		{
			WeaponAttackOrder.First();
		}

		public void SetLastAttackOrder()
		{
			WeaponAttackOrder.Last();
		}

		public void SetCurrentAttackOrder(int order)
		{
			WeaponAttackOrder.Set(order);
			LogInfo("일반공격 순서 설정 : {0}, {1}", WeaponEntity.WeaponName.ToLogString(), order);
		}

		public void NextCurrentAttackOrder()
		{
			WeaponAttackOrder.Next();
		}

		/// <summary>
		/// 일반공격 최대 순서를 갱신합니다.
		/// </summary>
		public void RefreshMaxAttackOrder()
		{
			if (DataWeapon != null)
			{
				// AttackMaxOrder is a count, so subtracting one gives the last zero-based step;
				// the rounded AdditionalAttackCount stat then adds steps. For example,
				// AttackMaxOrder 3 with the stat at 1.4 gives 2 + 1 = 3, that is, steps 0 to 3.
				int max = DataWeapon.AttackMaxOrder - 1;
				if (Owner.statSystem.ContainsKey(StatNames.AdditionalAttackCount))
				{
					float count = Owner.statSystem.FindValue(StatNames.AdditionalAttackCount);
					// Mathf.RoundToInt sends a .5 value to the even integer, so a stat of 2.5 adds
					// 2 and a stat of 3.5 adds 4.
					int roundCount = Mathf.RoundToInt(count);

					max += roundCount;
				}

				WeaponAttackOrder.SetMax(max);
				LogInfo("일반공격 최대 순서 설정 : {0}, {1}", WeaponEntity.WeaponName.ToLogString(), max);
			}
			else
			{
				Log.Error("일반공격의 최대순서를 설정할 수 없습니다. 무기 데이터가 설정되어있지 않습니다. Owner:{0}", Owner.Name.ToLogString());
			}
		}
		#endregion

		#region SkillAttackOrder 와 관련된 '스킬공격' -------

		/// <summary>
		/// 스킬 공격이 최대 순서인지 체크합니다.
		/// </summary>
		public bool CheckLastSkillOrder()
		{
			return SkillAttackOrder.CheckMax();
		}

		/// <summary>
		/// 스킬 공격 순서를 처음으로 초기화합니다.
		/// </summary>
		public void SetFirstSkillOrder()
		{
			SkillAttackOrder.First();
			LogInfo("스킬공격 순서 초기화 : {0}, {1}", WeaponEntity.WeaponName.ToLogString(), SkillAttackOrder.current);
		}

		/// <summary>
		/// 스킬 공격 순서를 설정합니다.
		/// </summary>
		public void SetCurrentSkillOrder(int order)
		{
			SkillAttackOrder.Set(order);
			LogInfo("스킬공격 순서 설정 : {0}, {1}", WeaponEntity.WeaponName.ToLogString(), order);
		}

		/// <summary>
		/// 현재 스킬 순서를 다음으로 갱신합니다.
		/// </summary>
		public void NextCurrentSkillOrder()
		{
			SkillAttackOrder.Next();
			LogInfo("스킬공격 다음 순서 설정 : {0}, {1}", WeaponEntity.WeaponName.ToLogString(), SkillAttackOrder.current);
		}

		/// <summary>
		/// 스킬공격의 최대 순서를 갱신합니다.
		/// </summary>
		public void RefreshMaxSkillOrder()
		{
			if (WeaponEntity != null)
			{
				// Last index of the weapon's skill array: three skills give 2, and an empty array
				// gives -1.
				int max = WeaponEntity.Skill.Length - 1;
				SkillAttackOrder.SetMax(max);
				LogInfo("스킬공격 최대 순서 설정 : {0}, {1}", WeaponEntity.WeaponName.ToLogString(), max);
			}
			else
			{
				Log.Error("스킬공격의 최대순서를 설정할 수 없습니다. 무기 데이터가 설정되어있지 않습니다. Owner:{0}", Owner.Name.ToLogString());
			}
		}
		#endregion

		#region DashAttackOrder 와 관련된 '대시공격' -------

		/// <summary>
		/// 대시공격의 최대 순서를 갱신합니다.
		/// </summary>
		public void RefreshMaxDashOrder()
		{
			if (WeaponEntity != null)
			{
				// Uses the same derivation as the skill maximum, applied to the dash array length.
				int max = WeaponEntity.DashAttack.Length - 1;
				DashAttackOrder.SetMax(max);
				LogInfo("대시공격 최대 순서 설정 : {0}, {1}", WeaponEntity.WeaponName.ToLogString(), max);
			}
			else
			{
				Log.Error("대시공격의 최대순서를 설정할 수 없습니다. 무기 데이터가 설정되어있지 않습니다. Owner:{0}", Owner.Name.ToLogString());
			}
		}

		/// <summary>
		/// 대쉬 공격 순서를 처음으로 초기화합니다.
		/// </summary>
		public void SetFirstDashOrder()
		{
			DashAttackOrder.First();
		}

		/// <summary>
		/// 대쉬 공격 순서를 끝으로 초기화합니다.
		/// </summary>
		public void SetLastDashOrder()
		{
			DashAttackOrder.Last();
		}

		/// <summary>
		/// 대쉬 공격 순서를 설정합니다.
		/// </summary>
		public void SetCurrentDashOrder(int order)
		{
			DashAttackOrder.Set(order);
		}

		/// <summary>
		/// Replaces the maximum set by RefreshMaxDashOrder until the next refresh.
		/// </summary>
		public void SetMaxDashOrder(int order)
		{
			DashAttackOrder.SetMax(order);
		}
		#endregion


		#region WeaponAttackOrderCooldownTime       ------
		/// <summary>
		/// 일반 공격 순서 초기화 대기시간 타이머를 시작합니다.
		/// </summary>
		public virtual void StartAttackOrderCooldownTimer()
		{
			// A timer that is already running is neither restarted nor reset, so idle time keeps
			// counting from its first start. A duration approximately equal to zero disables the
			// reset entirely.
			if (m_resetAttackOrderCoroutine == null && !Mathf.Approximately(ResetAttackOrderCooldownTime, 0f))
			{
				m_resetAttackOrderCoroutine = StartCoroutine(ProcessResetAttackOrderCooldownTimer());
			}
		}

		/// <summary>
		/// 일반 공격 순서 초기화 대기시간 타이머를 중지합니다.
		/// </summary>
		public void StopAttackOrderCooldownTimer()
		{
			// Leaves the combo step where it is; clearing the handle lets a later start begin a
			// fresh run.
			if (m_resetAttackOrderCoroutine != null)
			{
				StopCoroutine(m_resetAttackOrderCoroutine);
				m_resetAttackOrderCoroutine = null;
			}
		}

		private IEnumerator ProcessResetAttackOrderCooldownTimer()
		{
			// Each run counts from zero, so stopping and restarting gives the full idle time
			// again.
			m_resetAttackOrderElapsedTime = 0;

			while (m_resetAttackOrderElapsedTime < ResetAttackOrderCooldownTime)
			{
				// Waits one frame, then adds that frame's Time.deltaTime. At 60 frames per second,
				// a 0.5 second reset takes about 30 frames.
				yield return new WaitForEndOfFrame();
				m_resetAttackOrderElapsedTime += Time.deltaTime;
			}

			// The normal combo returns to its first step only after the full idle time has passed.
			SetFirstAttackOrder();
			// Clearing the handle lets StartAttackOrderCooldownTimer launch another run.
			m_resetAttackOrderCoroutine = null;
		}
		#endregion
	}
}
