/*
 * Runs one equipped passive ability for a character, from its data setup through its triggers to
 * its effects and teardown. After LoadData fills passiveData and Activated is called, the entity
 * subscribes to the global events named by its trigger conditions. Each event handler filters the
 * event, runs one of the TryExecute gate chains (lock, weapon, hitmark, buff, stack, layer, charge
 * and probability checks) and, on success, an Execute overload. Execute applies buffs, stacks,
 * forced velocity, blink and hitmark swaps, then fires the attack entity directly, through the
 * charge component or through the owner's weapon. Deactivated undoes the owner buffs and hitmark
 * swaps, unsubscribes and returns the object to the pool.
 */
using ObmeRix.Data;
using DG.Tweening;
using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// A pooled behaviour whose passiveData drives everything; Owner, Grade and Level must be set
	/// and LoadData called before Activated, because Activated and every handler read passiveData
	/// without a null check.
	/// </summary>
	public class PassiveEntity : XBehaviour, Lean.Pool.IPoolable
	{
		/// <summary>
		/// Charge component that gates use when passiveData.UseCharge is set; TryCharge and Charge
		/// call it without a null check, so passives that reach those paths need it assigned.
		/// </summary>
		[UnityEngine.SerializeField] protected PassiveCharge m_passiveCharge = null;
		/// <summary>
		/// Optional spawner for drop objects; it is only used when it is assigned and the data's
		/// DropObjectType is not None.
		/// </summary>
		[UnityEngine.SerializeField] protected DropObjectSpawnerFromPassive m_dropObjectSpawner = null;

		/// <summary>
		/// Character that owns this passive; buffs, stacks, animation and hitmark changes are
		/// applied to it, and its layer is copied onto this object.
		/// </summary>
		public Character Owner = null;

		public PassiveNames PassiveName = PassiveNames.None;
		/// <summary>
		/// Grade and Level start at 1 and are pushed into the attack entity and the weapon's
		/// changed hitmarks; Level also scales buffs and the condition bonus.
		/// </summary>
		public int Grade = 1;
		public int Level = 1;

		/// <summary>
		/// Attack entity this passive fires; either found among the prefab's children in OnInit or
		/// spawned in SpawnAttackEntity, and cleared to null when despawned.
		/// </summary>
		protected AttackEntity currentAttack = null;
		/// <summary>
		/// Per-entity clone of the passive's table row, refreshed by LoadData (also called from
		/// ReplaceOwnerBuff when grade or level changes).
		/// </summary>
		protected PassiveData passiveData = null;

		protected HitmarkData tempHitmarkData = null;
		protected BuffData tempBuffData = null;

		/// <summary>
		/// Stage asset looked up lazily by the stage trigger registrations and then kept, so later
		/// calls reuse the stage that was current at the first lookup.
		/// </summary>
		protected StageAsset stageAsset = null;

		/// <summary>
		/// While true, every TryExecute overload returns false, so no trigger can fire the passive.
		/// </summary>
		protected bool isLocked;

		#region Property

		/// <summary>
		/// Exposes PassiveName as its integer enum value and sets it back by casting, so TID and
		/// PassiveName always name the same passive.
		/// </summary>
		public int TID
		{
			get
			{
				return (int)PassiveName;
			}
			set
			{
				PassiveName = (PassiveNames)value;
			}
		}

		#endregion Property

		#region 유니티 콜백

		/// <summary>
		/// Picks up an attack entity placed under this object in the prefab; SpawnAttackEntity only
		/// spawns a new one when none is found here.
		/// </summary>
		protected override void OnInit()
		{
			base.OnInit();

			currentAttack = GetComponentInChildren<AttackEntity>();
		}

		// called when actived from pool
		public void OnSpawn()
		{
		}

		// called when despawn to pool
		public void OnDespawn()
		{
			// Pool despawn uses the same gate as Activated used for registering, so only
			// subscriptions that could have been made are removed.
			if (CheckTriggersIsRegister())
			{
				UnregisterTriggers();
			}
		}

		/// <summary>
		/// Release path mirrors OnDespawn so global event subscriptions do not outlive the object.
		/// </summary>
		protected override void OnRelease()
		{
			base.OnRelease();
			if (CheckTriggersIsRegister())
			{
				UnregisterTriggers();
			}
		}

		#endregion 유니티 콜백

		public void SetGrade(int grade)
		{
			Grade = grade;
		}

		/// <summary>
		/// Only stores the level; callers that need buffs or damage refreshed go through Replace
		/// instead.
		/// </summary>
		public void SetLevel(int level)
		{
			Level = level;
			LogInfo("패시브 레벨 설정. {0}", level);
		}

		/// <summary>
		/// A null owner is stored as is and leaves the layer unchanged.
		/// </summary>
		public void SetOwner(Character owner)
		{
			Owner = owner;

			if (Owner != null)
			{
				// Copying the owner's layer keeps this object and its children on the same
				// collision and mask layer as the character.
				gameObject.layer = Owner.gameObject.layer;
			}
		}

		public bool CheckLock() { return isLocked; }

		public void Lock() { isLocked = true; }

		public void Unlock() { isLocked = false; }

		/// <summary>
		/// Replaces passiveData with a fresh clone each call, so changes made to it do not leak
		/// into the shared table and a reload picks up current values.
		/// </summary>
		public override void LoadData()
		{
			// 장비에서 사용하는 데이터를 가져옵니다.
			passiveData = JsonDataManager.FindPassiveDataClone(PassiveName);
		}

		/// <summary>
		/// Activation order matters: the charge is filled first so an Activated-time execution
		/// passes the charge check, triggers are registered, the attack entity is spawned and the
		/// drop spawner set up before the Activated condition is fired manually.
		/// </summary>
		public void Activated()
		{
			ActivatedCharge();

			// Positions the passive relative to its parent using the data's offset; passiveData
			// must already be loaded here.
			transform.localPosition = passiveData.Offset;

			if (CheckTriggersIsRegister())
			{
				RegisterTriggers();
			}

			SpawnAttackEntity();
			SetupDropObjectSpawner();

			// The Activated condition has no global event, so it is fired here once through
			// ExecuteTrigger.
			ExecuteTrigger(PassiveTriggerConditions.Activated);

			LogInfo("패시브 독립체를 활성화 합니다. {0}", LogString.ToLogString(PassiveName));
		}
		/// <summary>
		/// Hands level and data to the charge component and marks it fully charged at once.
		/// </summary>
		private void ActivatedCharge()
		{
			if (m_passiveCharge != null)
			{
				m_passiveCharge.SetLevel(Level);
				m_passiveCharge.SetPassiveData(passiveData);

				// 패시브 장착시에는 바로 샤징 완료
				m_passiveCharge.CompleteCharge();
			}
		}

		/// <summary>
		/// Teardown runs in reverse of activation: owner buffs removed, attack entity returned,
		/// charging effects cleared, events unsubscribed, swapped animations and hitmarks restored,
		/// then this object goes back to the pool.
		/// </summary>
		public void Deactivated()
		{
			RemoveOwnerBuff();

			DespawnAttackEntity();

			if (m_passiveCharge != null)
			{
				m_passiveCharge.ClearChargingFX();
			}

			if (CheckTriggersIsRegister())
			{
				UnregisterTriggers();
			}

			// Rollback reads passiveData and Owner, so it must run before Despawn hands this
			// object back to the pool.
			RollbackAttackEntity();
			Despawn();
		}

		public void Despawn()
		{
			// Returns the object to the pool with no delay, which leads to OnDespawn.
			ResourceManager.Despawn(gameObject, 0f);
		}

		/// <summary>
		/// Public entry to the untargeted gate chain so other code can ask whether the passive
		/// would fire now.
		/// </summary>
		public bool TryExecuteExtern()
		{
			return TryExecute();
		}

		// 예외 케이스
		// Player, Battle, Enemy..
		private bool TryExecute()
		{
			if (isLocked)
			{
				return false;
			}

			if (!CheckPassiveWeapon(passiveData.Weapon))
			{
				return false;
			}

			// 필요스택 검사
			if (!CheckConditionOwnerStack(Owner))
			{
				return false;
			}

			// 자신에게 추가할 버프 검사 (버프가 없어야 시작)
			if (!CheckConditionOwnerBuff(Owner))
			{
				return false;
			}

			// 충전이 완료되어 있어야 실행할 수 있음
			if (passiveData.UseCharge)
			{
				if (!m_passiveCharge.IsCharged)
				{
					LogWarning("패시브 재사용 대기중... Passive: {0}", LogString.ToLogString(PassiveName));
					return false;
				}
			}

			// 공통 조건 검사
			if (!CheckConditional(null))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gate chain for hit, kill and damage events; checks run on the attacker and target
		/// carried by damageInfo, and the charge is checked last, after the probability roll.
		/// </summary>
		private bool TryExecute(DamageInfo damageInfo)
		{
			if (isLocked)
			{
				return false;
			}

			if (!CheckPassiveWeapon(passiveData.Weapon))
			{
				return false;
			}

			// 발동타입별 검사
			if (passiveData.CoreType != CoreTypes.None)
			{
				if (damageInfo.DataHitmark.BlockEnchantCore)
				{
					// 코어 인챈트를 막는 공격
					return false;
				}
			}

			// 피격자 검사
			if (!TryTriggerTargetLayer(damageInfo.targetVital))
			{
				return false;
			}

			// 피격자 검사
			if (!TryTriggerTargetCharacter(damageInfo.targetCharacter))
			{
				return false;
			}

			// 공격자 검사
			if (!TryTriggerAttackerLayer(damageInfo.attacker))
			{
				return false;
			}

			// 공격자 검사
			if (!TryTriggerAttackerCharacter(damageInfo.attacker))
			{
				return false;
			}

			// 필요공격 필수 검사
			if (!CheckConditionHitmark(damageInfo.HitmarkName))
			{
				return false;
			}

			// 공격자에게 필요한 버프 필수 검사
			if (!CheckConditionOwnerBuff(damageInfo.attacker))
			{
				return false;
			}

			// 타겟에게 필요한 버프 필수 검사
			if (!CheckConditionTargetBuff(damageInfo.targetCharacter))
			{
				return false;
			}

			// 소유자 스택 검사
			if (!CheckConditionOwnerStack(damageInfo.attacker))
			{
				return false;
			}

			// 타겟 스택 검사
			if (!CheckConditionTargetStack(damageInfo.targetCharacter))
			{
				return false;
			}

			// 공통 조건 검사
			if (!CheckConditional(damageInfo.targetVital))
			{
				return false;
			}

			// 충전이 완료되어 있어야 실행할 수 있음
			if (passiveData.UseCharge)
			{
				if (!m_passiveCharge.IsCharged)
				{
					LogWarning("패시브 재사용 대기중... Passive: {0}", LogString.ToLogString(PassiveName));
					return false;
				}
			}

			LogInfo("{0} 의 패시브 작동 검사를 통과하였습니다.", LogString.ToLogString(PassiveName));

			return true;
		}

		/// <summary>
		/// Gate chain for events that name a character, such as wall collisions and buff additions;
		/// charge is checked before target layer, type, buff and the common condition.
		/// </summary>
		private bool TryExecute(Character targetCharacter)
		{
			if (isLocked)
			{
				return false;
			}

			if (!CheckPassiveWeapon(passiveData.Weapon))
			{
				return false;
			}

			if (passiveData.UseCharge)
			{
				if (!m_passiveCharge.IsCharged)
				{
					LogWarning("패시브 재사용 대기중... Passive: {0}", LogString.ToLogString(PassiveName));
					return false;
				}
			}

			// 피격자 검사
			if (!TryTriggerTargetLayer(targetCharacter.MyVital))
			{
				return false;
			}

			// 피격자 검사
			if (!TryTriggerTargetCharacter(targetCharacter))
			{
				return false;
			}

			// 타겟에게 필요한 버프 필수 검사
			if (!CheckConditionTargetBuff(targetCharacter))
			{
				return false;
			}

			// 공통 조건 검사
			if (!CheckConditional(targetCharacter.MyVital))
			{
				return false;
			}

			LogInfo("PassiveEntity::TryExecute return true. passive:{0}", LogString.ToLogString(PassiveName));

			return true;
		}

		/// <summary>
		/// Untargeted execution; the attack entity's custom reference value is reset to 0 and the
		/// effect is placed at this entity's position.
		/// </summary>
		private void Execute()
		{
			SetCustomReferenceValue(0);
			Execute(position);
		}

		/// <summary>
		/// Effect order for untargeted execution: owner buffs added then released, owner stack, FX,
		/// forced velocity, blink, hitmark swaps, then the attack itself.
		/// </summary>
		private void Execute(Vector3 attackPosition)
		{
			LogInfo("{0} 패시브를 실행한다.", LogString.ToLogString(PassiveName));

			// Owner buffs are added before the release list is processed, so a buff named in both
			// lists ends up removed.
			ExecuteOwnerBuff();
			ExecuteReleaseOwnerBuff();
			ExecuteOwnerStack();

			SpawnCharacterFX();
			ApplyOwnerFV();
			ChangeBlink();

			ChangeAttackEntity();

			// A weapon attack method replaces the attack entity and returns early, so no drop
			// object, floaty text or gear upgrade happens on that path.
			if (passiveData.AppliedAttackMethod != AttackMethods.None)
			{
				ActivateWeaponAttackEntity();
				return;
			}
			else
			{
				// When the charge component reports a charge can be spent, all stored charges are
				// fired by Charge instead of a single activation.
				if (TryCharge())
				{
					Charge(null);
				}
				else
				{
					// A zero attackPosition makes SetAttackEntityPosition fall back to this
					// entity's own position.
					SetAttackEntityPosition(attackPosition);
					ActivateAttackEntity();
				}
			}

			// Drop objects, floaty text and the gear upgrade only run after a direct or charged
			// attack.
			SpawnDropObject(attackPosition);
			SpawnFloatyText();

			GearLeveUp();
		}

		/// <summary>
		/// Targeted execution; same order as the untargeted version but also adds, releases and
		/// stacks on the target and pushes it with forced velocity.
		/// </summary>
		private void Execute(Vector3 attackPosition, Vital targetVital)
		{
			LogInfo("{0} 패시브를 실행한다.", LogString.ToLogString(PassiveName));

			ExecuteOwnerBuff();
			ExecuteReleaseOwnerBuff();
			// Target buff, release and stack steps each return early for a null, ownerless or dead
			// target.
			ExecuteTargetBuff(targetVital);
			ExecuteReleaseTargetBuff(targetVital);
			ExecuteOwnerStack();
			ExecuteTargetStack(targetVital);

			SpawnCharacterFX();
			ApplyOwnerFV();
			// ApplyTargetFV reads targetVital.Owner without a null check when the data names a
			// target FV.
			ApplyTargetFV(targetVital);
			ChangeBlink();

			ChangeAttackEntity();

			if (passiveData.AppliedAttackMethod != AttackMethods.None)
			{
				ActivateWeaponAttackEntity();
				return;
			}
			else
			{
				if (TryCharge())
				{
					Charge(targetVital);
				}
				else
				{
					// With TargetVitalOffset the attack spawns on the target, otherwise on this
					// entity; the red cross is only a debug marker.
					if (passiveData.TargetVitalOffset)
					{
						SetAttackEntityPosition(targetVital.position);
						DebugEx.DrawCross(targetVital.position, Color.red, 1f);
					}
					else
					{
						SetAttackEntityPosition(position);
					}

					// Passing the target adds it to the attack entity's target list instead of
					// clearing the list.
					ActivateAttackEntity(targetVital);
				}
			}

			// Drop objects follow the same rule: on the target when TargetVitalOffset is set,
			// otherwise at the given attack position.
			if (passiveData.TargetVitalOffset)
			{
				SpawnDropObject(targetVital.position);
			}
			else
			{
				SpawnDropObject(attackPosition);
			}
			SpawnFloatyText();

			GearLeveUp();
		}

		/// <summary>
		/// Execution for hit events; like the targeted version but forwards the hit's charge rate
		/// to the attack entity and uses the hit's attack position for drops.
		/// </summary>
		private void Execute(DamageInfo damageInfo)
		{
			LogInfo("{0} 패시브를 실행한다.", LogString.ToLogString(PassiveName));

			ExecuteOwnerBuff();
			ExecuteReleaseOwnerBuff();
			ExecuteTargetBuff(damageInfo.targetVital);
			ExecuteReleaseTargetBuff(damageInfo.targetVital);
			ExecuteOwnerStack();
			ExecuteTargetStack(damageInfo.targetVital);

			SpawnCharacterFX();
			ApplyOwnerFV();
			ApplyTargetFV(damageInfo.targetVital);
			ChangeBlink();

			ChangeAttackEntity();

			if (passiveData.AppliedAttackMethod != AttackMethods.None)
			{
				ActivateWeaponAttackEntity();
				return;
			}
			else
			{
				if (TryCharge())
				{
					Charge(damageInfo.targetVital);
				}
				else
				{
					if (passiveData.TargetVitalOffset)
					{
						SetAttackEntityPosition(damageInfo.targetVital.position);
						DebugEx.DrawCross(damageInfo.targetVital.position, Color.red, 1f);
					}
					else
					{
						SetAttackEntityPosition(position);
					}

					// chargeValue from the hit sets the attack entity's charge rate before
					// activation.
					ActivateAttackEntity(damageInfo.targetVital, damageInfo.chargeValue);
				}
			}

			if (passiveData.TargetVitalOffset)
			{
				SpawnDropObject(damageInfo.targetVital.position);
			}
			else
			{
				// Without TargetVitalOffset the drop appears at the hit's attack position rather
				// than at this entity.
				SpawnDropObject(damageInfo.AttackPosition);
			}
			SpawnFloatyText();

			GearLeveUp();
		}

		/// <summary>
		/// Applies only the parts that changed; if both grade and level differ, ReplaceOwnerBuff
		/// and SetupDropObjectSpawner run twice, once per change.
		/// </summary>
		public void Replace(int grade, int level)
		{
			if (Grade != grade)
			{
				SetGrade(grade);

				// ReplaceOwnerBuff reloads passiveData and reapplies owner buffs so
				// level-inheriting buffs pick up the new values.
				ReplaceOwnerBuff();
				SetupDropObjectSpawner();
				SetAttackEntityGrade();
			}

			if (Level != level)
			{
				SetLevel(level);

				ReplaceOwnerBuff();
				SetupDropObjectSpawner();
				SetAttackEntityLevel();
			}
		}

		/// <summary>
		/// Lets outside code reset the current attack entity; does nothing when none exists.
		/// </summary>
		public void InitializeAttackEntity()
		{
			if (currentAttack != null)
			{
				currentAttack.Initialize();
			}
		}

		/// <summary>
		/// Spawns the passive's attack entity once; skipped when the data names no hitmark or when
		/// one already exists from the prefab or an earlier spawn.
		/// </summary>
		private void SpawnAttackEntity()
		{
			if (passiveData.AppliedHitmarkName == HitmarkNames.None)
			{
				return;
			}

			if (currentAttack != null)
			{
				return;
			}

			// The entity is spawned under this transform for the owner and the data's hitmark.
			AttackEntity entity = ResourceManager.SpawnAttackEntity(Owner,
				passiveData.AppliedHitmarkName, transform);

			if (entity != null)
			{
				currentAttack = entity;
				currentAttack.SetOwner(Owner);
				currentAttack.HitmarkTID = passiveData.AppliedHitmarkTID;
				currentAttack.ParentType = AttackEntity.ParentTypes.Passive;
				currentAttack.SetLevel(Level);
				currentAttack.SetGrade(Grade);
				// Initialize runs last so it sees the owner, hitmark TID, parent type, level and
				// grade set above.
				currentAttack.Initialize();
			}
		}

		/// <summary>
		/// Deactivates before returning to the pool and clears the field so the next
		/// SpawnAttackEntity creates a fresh entity.
		/// </summary>
		private void DespawnAttackEntity()
		{
			if (currentAttack != null)
			{
				currentAttack.Deactivate();
				ResourceManager.Despawn(currentAttack.gameObject, 0f);
				currentAttack = null;
			}
		}

		/// <summary>
		/// Only ChargeAttack is handled, by asking the owner's attack system to perform a charge
		/// attack; every other method does nothing here.
		/// </summary>
		private void ActivateWeaponAttackEntity()
		{
			AttackMethods attackMethod = passiveData.AppliedAttackMethod;

			switch (attackMethod)
			{
				case AttackMethods.ChargeAttack:
					Owner.attackSystem.DoChargeAttack();
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Sets the new grade on the passive's attack entity and recomputes its damage, then pushes
		/// the grade to every hitmark the passive swaps into the weapon.
		/// </summary>
		private void SetAttackEntityGrade()
		{
			if (currentAttack != null)
			{
				currentAttack.SetGrade(Grade);
				currentAttack.InitializeDamageValue();
			}

			// Both hitmark arrays are walked in full, including None entries, and passed to the
			// weapon.
			if (Owner.attackSystem != null && Owner.attackSystem.WeaponEntity != null)
			{
				for (int i = 0; i < passiveData.ChangeHitmark1.Length; i++)
				{
					Owner.attackSystem.WeaponEntity.SetGrade(passiveData.ChangeHitmark1[i], Grade);
				}
				for (int i = 0; i < passiveData.ChangeHitmark2.Length; i++)
				{
					Owner.attackSystem.WeaponEntity.SetGrade(passiveData.ChangeHitmark2[i], Grade);
				}
			}
		}

		/// <summary>
		/// Level counterpart of SetAttackEntityGrade; damage is recomputed so the new level takes
		/// effect on the next hit.
		/// </summary>
		private void SetAttackEntityLevel()
		{
			if (currentAttack != null)
			{
				currentAttack.SetLevel(Level);
				currentAttack.InitializeDamageValue();
			}

			// Like the grade path, this one tolerates an owner without an attack system or weapon entity.
			if (Owner.attackSystem != null && Owner.attackSystem.WeaponEntity != null)
			{
				for (int i = 0; i < passiveData.ChangeHitmark1.Length; i++)
				{
					Owner.attackSystem.WeaponEntity.SetLevel(passiveData.ChangeHitmark1[i], Level);
				}

				for (int i = 0; i < passiveData.ChangeHitmark2.Length; i++)
				{
					Owner.attackSystem.WeaponEntity.SetLevel(passiveData.ChangeHitmark2[i], Level);
				}
			}
		}

		/// <summary>
		/// Vector3.zero is treated as no position given; for example a charge slot reporting
		/// (0,0,0) puts the attack at this entity's own position instead of the world origin.
		/// </summary>
		private void SetAttackEntityPosition(Vector3 attackPosition)
		{
			if (currentAttack != null)
			{
				if (attackPosition != Vector3.zero)
				{
					currentAttack.position = attackPosition;
					return;
				}

				currentAttack.position = position;
			}
		}

		/// <summary>
		/// Fires the attack entity only if its mana cost can be paid; the cost is spent and old
		/// targets cleared before activation.
		/// </summary>
		private void ActivateAttackEntity()
		{
			if (currentAttack != null)
			{
				if (currentAttack.TryManaCost())
				{
					currentAttack.UseManaCost();
					currentAttack.ClearTargets();
					currentAttack.Activate();
				}
			}
		}

		/// <summary>
		/// Targeted activation; a null target clears the list, otherwise the target is added, and
		/// the charge rate defaults to 0 when not given.
		/// </summary>
		private void ActivateAttackEntity(Vital targetVital, float chargeValue = 0)
		{
			if (currentAttack != null)
			{
				if (currentAttack.TryManaCost())
				{
					currentAttack.UseManaCost();

					if (targetVital == null)
					{
						currentAttack.ClearTargets();
					}
					else
					{
						currentAttack.AddTarget(targetVital);
					}

					currentAttack.SetChargeRate(chargeValue);
					currentAttack.Activate();
				}
			}
		}

		/// <summary>
		/// Passes a reference number, such as the hit's result damage, to the attack entity; 0 is
		/// used when no hit is involved.
		/// </summary>
		private void SetCustomReferenceValue(int resultDamageValue)
		{
			if (currentAttack != null)
			{
				currentAttack.SetCustomReferenceValue(resultDamageValue);
			}
		}

		/// <summary>
		/// Swaps the owner's animations and weapon hitmarks for the two attack slots named in the
		/// data; requires Owner and stops with an error when it is missing.
		/// </summary>
		private void ChangeAttackEntity()
		{
			if (Owner == null)
			{
				Log.Error("패시브 독립체에 Owner가 설정되지 않았습니다. {0}", LogString.ToLogString(PassiveName));
				return;
			}

			if (Owner.characterAnimator != null)
			{
				// Logging happens only for non-empty names, but ChangeAnimationName is called for
				// both slots regardless.
				if (!string.IsNullOrEmpty(passiveData.ChangedAnimation1))
				{
					LogInfo("패시브 독립체에서 캐릭터의 애니메이션을 변경합니다. {0}, {1}, {2}",
					LogString.ToLogString(PassiveName),
					LogString.ToLogString(passiveData.CharacterAttack1),
					passiveData.ChangedAnimation1);
				}

				if (!string.IsNullOrEmpty(passiveData.ChangedAnimation2))
				{
					LogInfo("패시브 독립체에서 캐릭터의 애니메이션을 변경합니다. {0}, {1}, {2}",
					LogString.ToLogString(PassiveName),
					LogString.ToLogString(passiveData.CharacterAttack2),
					passiveData.ChangedAnimation2);
				}

				Owner.characterAnimator.ChangeAnimationName(passiveData.CharacterAttack1, passiveData.ChangedAnimation1);
				Owner.characterAnimator.ChangeAnimationName(passiveData.CharacterAttack2, passiveData.ChangedAnimation2);
			}

			if (Owner.attackSystem != null)
			{
				if (Owner.attackSystem.WeaponEntity != null)
				{
					// Reads the first element of each hitmark array, so both arrays need at least
					// one entry.
					if (passiveData.ChangeHitmark1[0] != HitmarkNames.None)
					{
						LogInfo("패시브 독립체에서 캐릭터의 공격독립체를 변경합니다. {0}, {1}, {2}",
						LogString.ToLogString(PassiveName),
						LogString.ToLogString(passiveData.CharacterAttack1),
						LogString.ToLogString(passiveData.ChangeHitmark1));
					}

					if (passiveData.ChangeHitmark2[0] != HitmarkNames.None)
					{
						LogInfo("패시브 독립체에서 캐릭터의 공격독립체를 변경합니다. {0}, {1}, {2}",
						LogString.ToLogString(PassiveName),
						LogString.ToLogString(passiveData.CharacterAttack2),
						LogString.ToLogString(passiveData.ChangeHitmark2));
					}

					// Swaps both slots, then applies this passive's grade and level to every
					// hitmark now in use.
					Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack1, passiveData.ChangeHitmark1);
					Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack2, passiveData.ChangeHitmark2);

					for (int i = 0; i < passiveData.ChangeHitmark1.Length; i++)
					{
						Owner.attackSystem.WeaponEntity.SetGrade(passiveData.ChangeHitmark1[i], Grade);
						Owner.attackSystem.WeaponEntity.SetLevel(passiveData.ChangeHitmark1[i], Level);
					}
					for (int i = 0; i < passiveData.ChangeHitmark2.Length; i++)
					{
						Owner.attackSystem.WeaponEntity.SetGrade(passiveData.ChangeHitmark2[i], Grade);
						Owner.attackSystem.WeaponEntity.SetLevel(passiveData.ChangeHitmark2[i], Level);
					}
				}
				else
				{
					Log.Error("Failed to Change Attack Entity. Current Weapon Entity is Null. Passive:{0}, Path:{1}",
						LogString.ToLogString(PassiveName),
						ComponentEx.GetHierarchyPath(this));
				}
			}

			if (Owner.coreSystem != null)
			{
				// The core system's attack entity is only changed when slot 1 is HyperCore, and
				// then with ChangeHitmark1.
				if (passiveData.CharacterAttack1 == CharacterAttackTypes.HyperCore)
				{
					Owner.coreSystem.ChangeAttackEntity(passiveData.ChangeHitmark1);
				}
			}
		}

		/// <summary>
		/// Undoes ChangeAttackEntity: resets swapped animations, restores the weapon's own hitmarks
		/// for each slot, and resets the core attack entity if either slot was HyperCore.
		/// </summary>
		private void RollbackAttackEntity()
		{
			if (Owner == null)
			{
				return;
			}

			if (Owner.characterAnimator != null)
			{
				if (passiveData.CharacterAttack1 != CharacterAttackTypes.None)
				{
					Owner.characterAnimator.ResetAnimationName(passiveData.CharacterAttack1);
				}
				if (passiveData.CharacterAttack2 != CharacterAttackTypes.None)
				{
					Owner.characterAnimator.ResetAnimationName(passiveData.CharacterAttack2);
				}
			}

			if (Owner.attackSystem != null)
			{
				if (Owner.attackSystem.WeaponEntity != null)
				{
					// The original hitmarks come from the weapon row named by passiveData.Weapon;
					// if no row is found, nothing is restored on the weapon.
					WeaponData data = JsonDataManager.FindWeaponDataClone(passiveData.Weapon);
					if (data != null)
					{
						switch (passiveData.CharacterAttack1)
						{
							case CharacterAttackTypes.Attack:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack1, data.Attack);
								break;
							case CharacterAttackTypes.AirAttack:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack1, data.AirAttack);
								break;
							case CharacterAttackTypes.Skill:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack1, data.Skill);
								break;
							case CharacterAttackTypes.ChargeAttack:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack1, data.ChargeAttack);
								break;
							case CharacterAttackTypes.DashAttack:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack1, data.DashAttack);
								break;
							// Charge, None and any other slot type leave the weapon's hitmark as
							// it is.
							case CharacterAttackTypes.Charge:
							case CharacterAttackTypes.None:
							default:
								break;
						}

						switch (passiveData.CharacterAttack2)
						{
							case CharacterAttackTypes.Attack:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack2, data.Attack);
								break;
							case CharacterAttackTypes.AirAttack:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack2, data.AirAttack);
								break;
							case CharacterAttackTypes.Skill:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack2, data.Skill);
								break;
							case CharacterAttackTypes.ChargeAttack:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack2, data.ChargeAttack);
								break;
							case CharacterAttackTypes.DashAttack:
								Owner.attackSystem.WeaponEntity.ChangeAttackEntity(passiveData.CharacterAttack2, data.DashAttack);
								break;
							case CharacterAttackTypes.Charge:
							case CharacterAttackTypes.None:
							default:
								break;
						}
					}
				}
			}

			if (Owner.coreSystem != null)
			{
				if (passiveData.CharacterAttack1 == CharacterAttackTypes.HyperCore)
				{
					Owner.coreSystem.ResetAttackEntity();
				}
				else
				{
					if (passiveData.CharacterAttack2 == CharacterAttackTypes.HyperCore)
					{
						Owner.coreSystem.ResetAttackEntity();
					}
				}
			}
		}

		/// <summary>
		/// Switches the owner's blink effect when the data names one; a missing blink system is
		/// skipped silently.
		/// </summary>
		private void ChangeBlink()
		{
			if (passiveData.AppliedOwnerBlink == BlinkNames.None)
			{
				return;
			}

			if (Owner == null)
			{
				Log.Error("패시브 독립체에 Owner가 설정되지 않았습니다. {0}", LogString.ToLogString(PassiveName));
				return;
			}

			if (Owner.blinkSystem != null)
			{
				Owner.blinkSystem.ChangeBlink(passiveData.AppliedOwnerBlink);
			}
		}

		/// <summary>
		/// Adds or refreshes each listed buff on a living owner; a dead owner gets nothing.
		/// </summary>
		private void ExecuteOwnerBuff()
		{
			if (Owner == null)
			{
				return;
			}

			if (Owner.MyVital.CheckDied())
			{
				return;
			}

			for (int i = 0; i < passiveData.AppliedOwnerBuffs.Length; i++)
			{
				BuffNames buffName = passiveData.AppliedOwnerBuffs[i];

				if (buffName != BuffNames.None)
				{
					BuffData data = JsonDataManager.FindBuffDataClone(buffName);

					// New buff: added with the passive's Level when the buff inherits level,
					// otherwise with 1; for example Level 3 with IsInheritLevel gives Add(name, 1,
					// 3).
					if (!Owner.buffSystem.ContainsKey(buffName))
					{
						if (data.IsInheritLevel)
						{
							Owner.buffSystem.Add(buffName, 1, Level);
							LogInfo("시전자 버프를 추가합니다. {0}, {1}, {2}, {3}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name), 1, Level);
						}
						else
						{
							Owner.buffSystem.Add(buffName, 1, 1);
							LogInfo("시전자 버프를 추가합니다. {0}, {1}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name));
						}
					}
					else
					{
						// Existing buff: inheriting buffs are replaced at the passive's Level,
						// others are levelled up once per execution.
						if (data.IsInheritLevel)
						{
							Owner.buffSystem.Replace(buffName, 1, Level);
							LogInfo("시전자 버프를 대체합니다. {0}, {1}, {2}, {3}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name), 1, Level);
						}
						else
						{
							Owner.buffSystem.LevelUp(buffName);
							LogInfo("시전자 버프를 업그레이드합니다. {0}, {1}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name));
						}
					}
				}
			}
		}

		/// <summary>
		/// Target counterpart of ExecuteOwnerBuff, applied to the character that owns the target
		/// vital; null, ownerless or dead targets are skipped.
		/// </summary>
		private void ExecuteTargetBuff(Vital targetVital)
		{
			if (targetVital == null)
			{
				return;
			}

			if (targetVital.Owner == null)
			{
				return;
			}

			if (targetVital.CheckDied())
			{
				return;
			}

			for (int i = 0; i < passiveData.AppliedTargetBuffs.Length; i++)
			{
				BuffNames buffName = passiveData.AppliedTargetBuffs[i];

				if (buffName != BuffNames.None)
				{
					BuffData data = JsonDataManager.FindBuffDataClone(buffName);

					if (!targetVital.Owner.buffSystem.ContainsKey(buffName))
					{
						if (data.IsInheritLevel)
						{
							targetVital.Owner.buffSystem.Add(buffName, 1, Level);
							LogInfo("타겟 버프를 추가합니다. {0}, {1}, {2}, {3}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name), 1, Level);
						}
						else
						{
							targetVital.Owner.buffSystem.Add(buffName, 1, 1);
							LogInfo("타겟 버프를 추가합니다. {0}, {1}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name));
						}
					}
					else
					{
						if (data.IsInheritLevel)
						{
							targetVital.Owner.buffSystem.Replace(buffName, 1, Level);
							LogInfo("타겟 버프를 대체합니다. {0}, {1}, {2}, {3}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name), 1, Level);
						}
						else
						{
							targetVital.Owner.buffSystem.LevelUp(buffName);
							LogInfo("타겟 버프를 업그레이드합니다. {0}, {1}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name));
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes each listed buff the owner has; absent and None entries are skipped.
		/// </summary>
		private void ExecuteReleaseOwnerBuff()
		{
			for (int i = 0; i < passiveData.ReleaseOwnerBuffs.Length; i++)
			{
				if (passiveData.ReleaseOwnerBuffs[i] != BuffNames.None)
				{
					if (Owner.buffSystem.ContainsKey(passiveData.ReleaseOwnerBuffs[i]))
					{
						Owner.buffSystem.Remove(passiveData.ReleaseOwnerBuffs[i]);

						LogInfo("PassiveEntity::ExecuteReleaseOwnerBuff() {0}", LogString.ToLogString(passiveData.ReleaseOwnerBuffs[i]));
					}
				}
			}
		}

		/// <summary>
		/// Removes listed buffs from a living target's owner; null, dead or ownerless targets are
		/// skipped.
		/// </summary>
		private void ExecuteReleaseTargetBuff(Vital targetVital)
		{
			if (targetVital == null)
			{
				return;
			}

			if (targetVital.CheckDied())
			{
				return;
			}

			if (targetVital.Owner == null)
			{
				return;
			}

			for (int i = 0; i < passiveData.ReleaseTargetBuffs.Length; i++)
			{
				if (passiveData.ReleaseTargetBuffs[i] != BuffNames.None)
				{
					if (targetVital.Owner.buffSystem.ContainsKey(passiveData.ReleaseTargetBuffs[i]))
					{
						targetVital.Owner.buffSystem.Remove(passiveData.ReleaseTargetBuffs[i]);

						LogInfo("PassiveEntity::ExecuteReleaseOwnerBuff() {0}", LogString.ToLogString(passiveData.ReleaseTargetBuffs[i]));
					}
				}
			}
		}

		/// <summary>
		/// Runs after a grade or level change; same add, replace or level-up rules as
		/// ExecuteOwnerBuff but without the death check.
		/// </summary>
		private void ReplaceOwnerBuff()
		{
			// 매번 버프 데이터를 로드하므로 곧 버프의 레벨이 바뀌어도 처리 가능
			LoadData();

			for (int i = 0; i < passiveData.AppliedOwnerBuffs.Length; i++)
			{
				BuffNames buffName = passiveData.AppliedOwnerBuffs[i];

				if (buffName != BuffNames.None)
				{
					BuffData data = JsonDataManager.FindBuffDataClone(buffName);

					if (!Owner.buffSystem.ContainsKey(buffName))
					{
						if (data.IsInheritLevel)
						{
							Owner.buffSystem.Add(buffName, 1, Level);
							LogInfo("시전자 버프를 추가합니다. {0}, {1}, {2}, {3}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name), 1, Level);
						}
						else
						{
							Owner.buffSystem.Add(buffName, 1, 1);
							LogInfo("시전자 버프를 추가합니다. {0}, {1}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name));
						}
					}
					else
					{
						if (data.IsInheritLevel)
						{
							Owner.buffSystem.Replace(buffName, 1, Level);
							LogInfo("시전자 버프를 대체합니다. {0}, {1}, {2}, {3}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name), 1, Level);
						}
						else
						{
							Owner.buffSystem.LevelUp(buffName);
							LogInfo("시전자 버프를 업그레이드합니다. {0}, {1}", LogString.ToLogString(PassiveName), LogString.ToLogString(data.Name));
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes every buff this passive applies to its owner; used on deactivation and when an
		/// inverse condition fails.
		/// </summary>
		private void RemoveOwnerBuff()
		{
			for (int i = 0; i < passiveData.AppliedOwnerBuffs.Length; i++)
			{
				if (passiveData.AppliedOwnerBuffs[i] != BuffNames.None)
				{
					if (Owner.buffSystem.ContainsKey(passiveData.AppliedOwnerBuffs[i]))
					{
						Owner.buffSystem.Remove(passiveData.AppliedOwnerBuffs[i]);
					}
				}
			}
		}

		/// <summary>
		/// WeaponNames.All passes for any weapon; otherwise the passive only fires while the
		/// player's current weapon matches.
		/// </summary>
		private bool CheckPassiveWeapon(WeaponNames weaponName)
		{
			if (weaponName == WeaponNames.All)
			{
				return true;
			}

			if (weaponName == GameApp.data.weapon.CurrentWeaponName)
			{
				return true;
			}

			LogWarning("설정된 무기가 아니어서 패시브를 발동하지 않는다. Passive: {0}, WeaponCondition: {1}, CurrentWeapon: {2}",
				LogString.ToLogString(PassiveName),
				LogString.ToLogString(weaponName),
				LogString.ToLogString(GameApp.data.weapon.CurrentWeaponName));
			return false;
		}

		/// <summary>
		/// 공통 패시브 조건을 검사합니다.
		/// </summary>
		private bool CheckConditional(Vital targetVital)
		{
			// Only the four listed condition types are evaluated; any other value passes.
			switch (passiveData.Condition)
			{
				case PassiveConditionTypes.MyHealth:
					return CheckMyHealth();

				case PassiveConditionTypes.MyMana:
					return CheckMyMana();

				case PassiveConditionTypes.Probability:
					return CheckProbability();

				case PassiveConditionTypes.TargetHealth:
					return CheckTargetHealth(targetVital);

				default:
					break;
			}

			return true;
		}

		/// <summary>
		/// 패시브 발동 확률의 조건을 검사합니다.
		/// </summary>
		private bool CheckProbability()
		{
			// Random.value lies in [0,1]; with ConditionValue 0.2 and an add value of 0.1 the
			// passive fires when the roll is below 0.3, so a roll of 0.25 succeeds.
			float prob = UnityEngine.Random.value;
			float condition = passiveData.ConditionValue;
			float add = GetConditionAddValue();

			if (prob < condition + add)
			{
				LogInfo("패시브 발동 성공. {0}, 확률 : {1}/{2}", LogString.ToLogString(PassiveName), prob, condition + add);
				return true;
			}

			LogInfo("패시브 발동 실패. {0}, 확률 : {1}/{2}", LogString.ToLogString(PassiveName), prob, condition + add);
			return false;
		}

		/// <summary>
		/// Health 조건을 검사합니다.
		/// </summary>
		private bool CheckMyHealth()
		{
			// Fires while the owner's health rate is strictly below the threshold; for example 0.3
			// with no add value fires at 0.29 but not at 0.3.
			if (Owner.MyVital.HealthRate < passiveData.ConditionValue + GetConditionAddValue())
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 상대 Health 조건을 검사합니다.
		/// </summary>
		private bool CheckTargetHealth(Vital targetVital)
		{
			// A null target always fails the target health condition.
			if (targetVital != null)
			{
				if (targetVital.HealthRate < passiveData.ConditionValue + GetConditionAddValue())
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Mana 조건을 검사합니다.
		/// </summary>
		private bool CheckMyMana()
		{
			// Mana must be at or above the threshold; on failure a mana warning text is shown on
			// the owner as a side effect of the check.
			if (Owner.MyVital.ManaRate >= passiveData.ConditionValue + GetConditionAddValue())
			{
				return true;
			}

			Owner.SpawnFloatyWarningText(WarningTypes.ManaCost);

			return false;
		}

		/// <summary>
		/// 치명타 조건을 검사합니다.
		/// </summary>
		private bool CheckCritical(bool isCritical)
		{
			// The first CriticalHitEnemy or NonCriticalHitEnemy entry decides; a passive with
			// neither accepts both critical and normal hits.
			for (int i = 0; i < passiveData.TriggerConditions.Length; i++)
			{
				if (passiveData.TriggerConditions[i] == PassiveTriggerConditions.CriticalHitEnemy)
				{
					if (isCritical)
					{
						return true;
					}
					return false;
				}

				if (passiveData.TriggerConditions[i] == PassiveTriggerConditions.NonCriticalHitEnemy)
				{
					return !isCritical;
				}
			}

			return true;
		}

		/// <summary>
		/// 히트마크 조건을 검사합니다.
		/// </summary>
		private bool CheckConditionHitmark(HitmarkNames hitmarkName)
		{
			// A None entry reached before a match accepts any hitmark; an empty list accepts none.
			for (int i = 0; i < passiveData.ConditionHitmarks.Length; i++)
			{
				if (passiveData.ConditionHitmarks[i] == HitmarkNames.None)
				{
					return true;
				}

				if (passiveData.ConditionHitmarks[i] == hitmarkName)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 소유자가 버프를 가지고 있는지 검사합니다.
		/// </summary>
		private bool CheckConditionOwnerBuff(Character attacker)
		{
			if (attacker != null)
			{
				for (int i = 0; i < passiveData.ConditionOwnerBuffs.Length; i++)
				{
					if (passiveData.ConditionOwnerBuffs[i] == BuffNames.None)
					{
						return true;
					}

					if (attacker.buffSystem.ContainsKey(passiveData.ConditionOwnerBuffs[i]))
					{
						return true;
					}
				}

				// 버프를 가지고 있지 않음
				for (int i = 0; i < passiveData.ConditionOwnerBuffs.Length; i++)
				{
					LogWarning("패시브 작동을 실패했습니다. 공격자가 조건 버프를 가지고 있지 않습니다. {0}, Condition Buff: {1}, Attacker: {2}",
						LogString.ToLogString(PassiveName),
						LogString.ToLogString(passiveData.ConditionOwnerBuffs[i]),
						ComponentEx.GetHierarchyPath(attacker));
				}
			}
			else
			{
				LogWarning("패시브 작동을 실패했습니다. 조건 버프를 가질 공격자가 없습니다. {0}",
					LogString.ToLogString(PassiveName));
			}

			return false;
		}

		/// <summary>
		/// 타겟이 버프를 가지고 있는지 검사합니다.
		/// </summary>
		private bool CheckConditionTargetBuff(Character targetCharacter)
		{
			if (targetCharacter != null)
			{
				for (int i = 0; i < passiveData.ConditionTargetBuffs.Length; i++)
				{
					if (passiveData.ConditionTargetBuffs[i] == BuffNames.None)
					{
						return true;
					}

					if (targetCharacter.buffSystem.ContainsKey(passiveData.ConditionTargetBuffs[i]))
					{
						return true;
					}
				}

				// 버프를 가지고 있지 않음
				for (int i = 0; i < passiveData.ConditionTargetBuffs.Length; i++)
				{
					LogWarning("패시브 작동을 실패했습니다. 타겟이 조건 버프를 가지고 있지 않습니다. {0}, Condition Buff: {1}, Attacker: {2}",
						LogString.ToLogString(PassiveName),
						LogString.ToLogString(passiveData.ConditionTargetBuffs[i]),
						ComponentEx.GetHierarchyPath(targetCharacter));
				}
			}
			else
			{
				LogWarning("패시브 작동을 실패했습니다. 조건 버프를 가질 타겟이 없습니다. {0}",
					LogString.ToLogString(PassiveName));
			}

			return false;
		}

		/// <summary>
		/// 소유자가 스택을 가지고 있는지 검사합니다.
		/// </summary>
		private bool CheckConditionOwnerStack(Character attacker)
		{
			if (passiveData.ConditionOwnerStack == StackNames.None)
			{
				return true;
			}

			if (attacker == null)
			{
				LogWarning("패시브 작동을 실패했습니다. 공격자를 가지고 있지 않습니다. {0}, Condition Stack: {1}, Attacker: {2}",
					LogString.ToLogString(PassiveName),
					LogString.ToLogString(passiveData.ConditionOwnerStack),
					ComponentEx.GetHierarchyPath(attacker));
				return false;
			}

			if (!attacker.stackSystem.ContainsKey(passiveData.ConditionOwnerStack))
			{
				LogWarning("패시브 작동을 실패했습니다. 공격자가 조건 스택을 가지고 있지 않습니다. {0}, Condition Stack: {1}, Attacker: {2}",
					LogString.ToLogString(PassiveName),
					LogString.ToLogString(passiveData.ConditionOwnerStack),
					ComponentEx.GetHierarchyPath(attacker));
				return false;
			}

			StackEntity stackEntity = attacker.stackSystem.Find(passiveData.ConditionOwnerStack);
			// IsConditionMaxStack is one flag shared by the owner and target stack checks.
			if (passiveData.IsConditionMaxStack)
			{
				if (stackEntity.CheckMaxCount())
				{
					return true;
				}
				else
				{
					LogWarning("패시브 작동을 실패했습니다. 공격자가 조건 스택을 최대로 가지고 있지 않습니다. {0}, Condition Stack: {1}, ({2}/{3}) Attacker: {4}",
						LogString.ToLogString(PassiveName),
						LogString.ToLogString(passiveData.ConditionOwnerStack),
						stackEntity.Count,
						stackEntity.MaxCount,
						ComponentEx.GetHierarchyPath(attacker));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 타겟이 스택을 가지고 있는지 검사합니다.
		/// </summary>
		private bool CheckConditionTargetStack(Character targetCharacter)
		{
			if (passiveData.ConditionTargetStack == StackNames.None)
			{
				return true;
			}

			if (targetCharacter == null)
			{
				LogWarning("패시브 작동을 실패했습니다. 피격자를 가지고 있지 않습니다. {0}, Condition Stack: {1}, Target: {2}",
					LogString.ToLogString(PassiveName),
					LogString.ToLogString(passiveData.ConditionTargetStack),
					ComponentEx.GetHierarchyPath(targetCharacter));
				return false;
			}

			if (!targetCharacter.stackSystem.ContainsKey(passiveData.ConditionTargetStack))
			{
				LogWarning("패시브 작동을 실패했습니다. 피격자가 조건 스택을 가지고 있지 않습니다. {0}, Condition Stack: {1}, Target: {2}",
					LogString.ToLogString(PassiveName),
					LogString.ToLogString(passiveData.ConditionTargetStack),
					ComponentEx.GetHierarchyPath(targetCharacter));
				return false;
			}

			StackEntity stackEntity = targetCharacter.stackSystem.Find(passiveData.ConditionTargetStack);
			if (passiveData.IsConditionMaxStack)
			{
				if (stackEntity.CheckMaxCount())
				{
					return true;
				}
				else
				{
					LogWarning("패시브 작동을 실패했습니다. 피격자가 조건 스택을 최대로 가지고 있지 않습니다. {0}, Condition Stack: {1}, ({2}/{3}) Target: {4}",
						LogString.ToLogString(PassiveName),
						LogString.ToLogString(passiveData.ConditionTargetStack),
						stackEntity.Count,
						stackEntity.MaxCount,
						ComponentEx.GetHierarchyPath(targetCharacter));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Creates the owner's stack entry on first use, then adds one count on every execution.
		/// </summary>
		private void ExecuteOwnerStack()
		{
			if (passiveData.AppliedOwnerStack != StackNames.None)
			{
				if (!Owner.stackSystem.ContainsKey(passiveData.AppliedOwnerStack))
				{
					Owner.stackSystem.Add(passiveData.AppliedOwnerStack, Owner);
				}

				Owner.stackSystem.AddStackCount(passiveData.AppliedOwnerStack);
			}
		}

		private void ExecuteTargetStack(Vital targetVital)
		{
			if (targetVital == null)
			{
				return;
			}

			if (targetVital.Owner == null)
			{
				return;
			}

			// Removal runs before the applied stack, so when both name the same stack it is
			// cleared and then restarted at one count.
			if (passiveData.RemoveTargetStack != StackNames.None)
			{
				StackNames stackName = passiveData.RemoveTargetStack;

				if (targetVital.Owner.stackSystem.ContainsKey(stackName))
				{
					targetVital.Owner.stackSystem.Remove(stackName);
				}
			}

			if (passiveData.AppliedTargetStack != StackNames.None)
			{
				StackNames stackName = passiveData.AppliedTargetStack;

				if (!targetVital.Owner.stackSystem.ContainsKey(stackName))
				{
					// The passive's owner is recorded when the stack is created on the target.
					targetVital.Owner.stackSystem.Add(stackName, Owner);
				}

				targetVital.Owner.stackSystem.AddStackCount(stackName);
			}
		}

		/// <summary>
		/// 공격체를 충전합니다.
		/// </summary>>
		private bool TryCharge()
		{
			return m_passiveCharge.TryCharge();
		}

		/// <summary>
		/// 공격효과가 발동되고 다시 충전합니다.
		/// </summary>>
		private void Charge(Vital targetVital)
		{
			for (int i = 0; i < passiveData.ChargeMaxCount; i++)
			{
				SetChargeAttackEntityPosition(i, targetVital);
				DoChargeAttack(passiveData.AppliedAttackMethod);
				ActivateAttackEntity(targetVital);
			}

			// Reset then StartCharge so the next cycle begins from empty.
			m_passiveCharge.ResetCharge();
			m_passiveCharge.StartCharge();
		}

		/// <summary>
		/// 충전 공격효과를 하나 소모합니다.
		/// </summary>
		public void DoChargeAttack(AttackMethods attackMethod)
		{
			m_passiveCharge.RemoveCharge(attackMethod);
		}

		/// <summary>
		/// Places the attack at the charging effect for this slot; a zero slot position falls back
		/// to the target with TargetVitalOffset, or to this entity.
		/// </summary>
		private void SetChargeAttackEntityPosition(int index, Vital targetVital)
		{
			if (currentAttack != null)
			{
				Vector3 chargePosition = m_passiveCharge.GetChargingFXPosition(index);
				if (chargePosition != Vector3.zero)
				{
					SetAttackEntityPosition(chargePosition);
				}
				else
				{
					if (passiveData.TargetVitalOffset)
					{
						if (targetVital != null)
						{
							SetAttackEntityPosition(targetVital.position);
							DebugEx.DrawCross(targetVital.position, Color.red, 1f);
						}
						else
						{
							SetAttackEntityPosition(position);
						}
					}
					else
					{
						SetAttackEntityPosition(position);
					}
				}
			}
		}

		/// <summary>
		/// Prepares the drop spawner for the current grade and level; no-op without a drop type or
		/// spawner.
		/// </summary>
		private void SetupDropObjectSpawner()
		{
			if (passiveData.DropObjectType == DropObjectTypes.None) { return; }
			if (m_dropObjectSpawner == null) { return; }

			m_dropObjectSpawner.Setup();
		}

		/// <summary>
		/// Moves the spawner to the given position before spawning so drops appear where the effect
		/// happened.
		/// </summary>
		private void SpawnDropObject(Vector3 attackPosition)
		{
			if (passiveData.DropObjectType == DropObjectTypes.None) { return; }
			if (m_dropObjectSpawner == null) { return; }

			m_dropObjectSpawner.position = attackPosition;
			m_dropObjectSpawner.Spawn();
		}

		/// <summary>
		/// Applies the owner's forced velocity with the owner as both source and receiver.
		/// </summary>
		protected void ApplyOwnerFV()
		{
			if (passiveData.AppliedOwnerFV != FVNames.None)
			{
				FVInfo fvInfo = new FVInfo();
				fvInfo.SetUp(passiveData.AppliedOwnerFV, Owner, Owner);
				Owner.SetForceVelocity(fvInfo);
			}
		}

		/// <summary>
		/// The owner is the source and the target's owner the receiver of the forced velocity.
		/// </summary>
		protected void ApplyTargetFV(Vital targetVital)
		{
			if (passiveData.AppliedTargetFV != FVNames.None)
			{
				FVInfo fvInfo = new FVInfo();
				fvInfo.SetUp(passiveData.AppliedTargetFV, Owner, targetVital.Owner);
				targetVital.Owner.SetForceVelocity(fvInfo);
			}
		}

		/// <summary>
		/// Spawns the data's FX path under this transform, facing the owner's direction; an empty
		/// path spawns nothing.
		/// </summary>
		private void SpawnCharacterFX()
		{
			string path = passiveData.DamageFX;
			if (!string.IsNullOrEmpty(path))
			{
				ResourceManager.SpawnVFX(path, transform, Owner.FacingRight);
			}
		}

		#region Triggers

		/// <summary>
		/// 트리거를 초기화했는지 확인합니다.
		/// </summary>>
		private bool CheckTriggersIsRegister()
		{
			if (passiveData == null)
			{
				return false;
			}

			if (passiveData.TriggerAttackMethods == null)
			{
				return false;
			}

			if (passiveData.TriggerAttackMethods.Length == 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 패시브 글로벌 이벤트를 등록합니다.
		/// </summary>>
		public void RegisterTriggers()
		{
			for (int i = 0; i < passiveData.TriggerConditions.Length; i++)
			{
				if (passiveData.TriggerConditions[i] == PassiveTriggerConditions.None)
				{
					break;
				}

				switch (passiveData.TriggerConditions[i])
				{
					// Hits and critical hits share one subscription; CheckCritical later tells
					// them apart.
					case PassiveTriggerConditions.HitEnemy:
					case PassiveTriggerConditions.CriticalHitEnemy:
						RegisterGlobalEventHitEnemy();
						break;
					case PassiveTriggerConditions.KillEnemy:
						RegisterGlobalEventKillEnemy();
						break;
					case PassiveTriggerConditions.Hited:
						RegisterGlobalEventHitedPlayer();
						break;
					case PassiveTriggerConditions.BreakBarrier:
						RegisterGlobalEventBreakBarrier();
						break;
					case PassiveTriggerConditions.RecoveryHealth:
						RegisterGlobalEventRecoveryHealth();
						break;
					// UseMana and RecoveryMana both subscribe the same mana-changed handler.
					case PassiveTriggerConditions.UseMana:
						RegisterGlobalEventChangedMana();
						break;
					case PassiveTriggerConditions.RecoveryMana:
						RegisterGlobalEventChangedMana();
						break;
					case PassiveTriggerConditions.CollideWithWall:
						RegisterGlobalEventCollideWithWall();
						break;
					case PassiveTriggerConditions.AddBuff:
						RegisterGlobalEventAddBuff();
						break;
					case PassiveTriggerConditions.AddStack:
						RegisterGlobalEventAddStack();
						break;
					case PassiveTriggerConditions.DestroyBreakable:
						RegisterGlobalEventDestroyBreakable();
						break;
					case PassiveTriggerConditions.Animation:
						RegisterGlobalEventAnimation();
						break;
					case PassiveTriggerConditions.StartGame:
						RegisterGlobalEventStartGame();
						break;
					case PassiveTriggerConditions.EnterStageFirst:
						RegisterGlobalEventEnterStageFirst();
						break;
					case PassiveTriggerConditions.EnterStage:
						RegisterGlobalEventEnterStage();
						break;
					case PassiveTriggerConditions.StartBattle:
						RegisterGlobalEventStartBattle();
						break;
					case PassiveTriggerConditions.ClearBattle:
						RegisterGlobalEventClearBattle();
						break;
					// Activated has no global event; it is fired from Activated through
					// ExecuteTrigger.
					case PassiveTriggerConditions.Activated:
						break;
					case PassiveTriggerConditions.GetCurrency:
						RegisterGlobalEventGetCurrency();
						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		/// 패시브 글로벌 이벤트를 등록을 해제합니다.
		/// </summary>>
		public void UnregisterTriggers()
		{
			for (int i = 0; i < passiveData.TriggerConditions.Length; i++)
			{
				if (passiveData.TriggerConditions[i] == PassiveTriggerConditions.None)
				{
					break;
				}

				switch (passiveData.TriggerConditions[i])
				{
					case PassiveTriggerConditions.HitEnemy:
					case PassiveTriggerConditions.CriticalHitEnemy:
						UnregisterGlobalEventHitEnemy();
						break;
					case PassiveTriggerConditions.KillEnemy:
						UnregisterGlobalEventKillEnemy();
						break;
					case PassiveTriggerConditions.Hited:
						UnregisterGlobalEventHitedPlayer();
						break;
					case PassiveTriggerConditions.BreakBarrier:
						UnregisterGlobalEventBreakBarrier();
						break;
					case PassiveTriggerConditions.RecoveryHealth:
						UnregisterGlobalEventRecoveryHealth();
						break;
					case PassiveTriggerConditions.UseMana:
						UnregisterGlobalEventChangedMana();
						break;
					case PassiveTriggerConditions.RecoveryMana:
						UnregisterGlobalEventChangedMana();
						break;
					case PassiveTriggerConditions.CollideWithWall:
						UnregisterGlobalEventCollideWithWall();
						break;
					case PassiveTriggerConditions.AddBuff:
						UnregisterGlobalEventAddBuff();
						break;
					case PassiveTriggerConditions.AddStack:
						UnregisterGlobalEventAddStack();
						break;
					case PassiveTriggerConditions.DestroyBreakable:
						UnregisterGlobalEventDestroyBreakable();
						break;
					case PassiveTriggerConditions.Animation:
						UnregisterGlobalEventAnimation();
						break;
					case PassiveTriggerConditions.StartGame:
						UnregisterGlobalEventStartGame();
						break;
					case PassiveTriggerConditions.EnterStageFirst:
						UnregisterGlobalEventEnterStageFirst();
						break;
					case PassiveTriggerConditions.EnterStage:
						UnregisterGlobalEventEnterStage();
						break;
					case PassiveTriggerConditions.StartBattle:
						UnregisterGlobalEventStartBattle();
						break;
					case PassiveTriggerConditions.ClearBattle:
						UnregisterGlobalEventClearBattle();
						break;
					case PassiveTriggerConditions.Activated:
						break;
					case PassiveTriggerConditions.GetCurrency:
						UnregisterGlobalEventGetCurrency();
						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		/// Players and other characters listen to different attack events; Owner.Type must be the
		/// same at unregister time for the matching event to be removed.
		/// </summary>
		private void RegisterGlobalEventHitEnemy()
		{
			if (Owner.Type == CharacterTypes.Player)
			{
				GlobalEvent<DamageInfo>.Register(GlobalEventType.PLAYER_CHARACTER_ATTACK_ENEMY, OnPlayerCharacterAttackEnemy);
			}
			else
			{
				GlobalEvent<DamageInfo>.Register(GlobalEventType.MONSTER_CHARACTER_ATTACK_ENEMY, OnMonsterCharacterAttackEnemy);
			}
		}

		private void RegisterGlobalEventKillEnemy()
		{
			GlobalEvent<DamageInfo>.Register(GlobalEventType.PLAYER_CHARACTER_KILL_MONSTER, OnPlayerCharacterKillMonster);
		}

		private void RegisterGlobalEventHitedPlayer()
		{
			GlobalEvent<DamageInfo>.Register(GlobalEventType.PLAYER_CHARACTER_DAMAGED, OnPlayerCharacterDamaged);
		}

		private void RegisterGlobalEventBreakBarrier()
		{
			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_BARRIER_BREAKED, OnPlayerCharacterBarrierBreaked);
		}

		private void RegisterGlobalEventRecoveryHealth()
		{
			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_HEALED, OnPlayerCharacterHealed);
		}

		private void RegisterGlobalEventChangedMana()
		{
			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED, OnPlayerCharacterManaChanged);
		}

		private void RegisterGlobalEventDestroyBreakable()
		{
			GlobalEvent<Transform>.Register(GlobalEventType.BREAKABLE_DESTROY, OnBreakableDestroy);
		}

		/// <summary>
		/// Listens for buff additions on any character; the handler looks the character up by SID.
		/// </summary>
		private void RegisterGlobalEventAddBuff()
		{
			GlobalEvent<SID, int>.Register(GlobalEventType.CHARACTER_BUFF_ADDED, OnMonsterCharacterBuffAdded);
		}

		private void RegisterGlobalEventAddStack()
		{
			// Added and removed stacks share one handler, so the passive re-checks on every stack
			// change.
			GlobalEvent<StackNames>.Register(GlobalEventType.PLAYER_CHARACTER_STACK_ADDED, OnPlayerCharacterStackUpdated);
			GlobalEvent<StackNames>.Register(GlobalEventType.PLAYER_CHARACTER_STACK_REMOVED, OnPlayerCharacterStackUpdated);
		}

		/// <summary>
		/// Subscribes animation events only for the attack methods listed in the data; Dash and
		/// DashAttack share the dash events, and a warning is logged if no group matched.
		/// </summary>
		private void RegisterGlobalEventAnimation()
		{
			bool initialized = false;

			if (ContainsTrigger(PassiveTriggerAttackMethods.AirAttack))
			{
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_START, OnPlayerCharacterAirAttackAnimationStart);
				GlobalEvent<int>.Register(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_EVENT, OnPlayerCharacterAirAttackAnimationEvent);
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_END, OnPlayerCharacterAirAttackAnimationEnd);
				initialized = true;
			}
			if (ContainsTrigger(PassiveTriggerAttackMethods.Attack))
			{
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_START, OnPlayerCharacterAttackAnimationStart);
				GlobalEvent<int>.Register(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_EVENT, OnPlayerCharacterAttackAnimationEvent);
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_END, OnPlayerCharacterAttackAnimationEnd);
				initialized = true;
			}
			if (ContainsTrigger(PassiveTriggerAttackMethods.Skill))
			{
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_START, OnPlayerCharacterSkillAttackAnimationStart);
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_END, OnPlayerCharacterSkillAttackAnimationEnd);
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SKILL_ANIMATION_EVENT, OnPlayerCharacterSkillAnimationEvent);
				initialized = true;
			}
			if (ContainsTrigger(PassiveTriggerAttackMethods.Dash) || ContainsTrigger(PassiveTriggerAttackMethods.DashAttack))
			{
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_DASH_ANIMATION_START, OnPlayerCharacterDashAnimationStart);
				GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_DASH_ANIMATION_END, OnPlayerCharacterDashAnimationEnd);
				initialized = true;
			}

			if (!initialized)
			{
				LogWarning("패시브의 글로벌 이벤트를 등록하지 못했습니다. Trigger Animation Attack Method를 잘못 설정했습니다. {0}",
					LogString.ToLogString(PassiveName));
			}
		}

		private void RegisterGlobalEventStartGame()
		{
			GlobalEvent.Register(GlobalEventType.GAME_STARTED, OnGameStarted);
		}

		/// <summary>
		/// Looks up and caches the current stage asset, and subscribes only when it is an in-game
		/// stage.
		/// </summary>
		private void RegisterGlobalEventEnterStageFirst()
		{
			if (GameApp.data != null)
			{
				if (stageAsset == null)
				{
					stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
				}

				if (stageAsset.CheckIngameStage())
				{
					GlobalEvent.Register(GlobalEventType.STAGE_FIRST_STARTED, OnStageStarted);
				}
			}
		}

		private void RegisterGlobalEventEnterStage()
		{
			if (GameApp.data != null)
			{
				if (stageAsset == null)
				{
					stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
				}

				// Same in-game stage gate as the first-entry registration, here for every stage
				// start.
				if (stageAsset.CheckIngameStage())
				{
					GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
				}
			}
		}

		private void RegisterGlobalEventStartBattle()
		{
			if (GameApp.data != null)
			{
				if (stageAsset == null)
				{
					stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
				}

				// Battle start listens both to the port-operate event and to boss room starts.
				if (stageAsset.CheckIngameStage())
				{
					GlobalEvent.Register(GlobalEventType.STAGE_PORT_OPERATE, OnBattleStarted);
					GlobalEvent<BattleTypes>.Register(GlobalEventType.BOSS_ROOM_STARTED, OnBossRoomStarted);
				}
			}
		}

		private void RegisterGlobalEventClearBattle()
		{
			GlobalEvent.Register(GlobalEventType.BATTLE_ROOM_CLEARED, OnBattleRoomCleared);
		}

		private void RegisterGlobalEventGetCurrency()
		{
			// Currency triggers only subscribe when the data names a currency; the handler then
			// filters on that name.
			if (passiveData.TriggerCurrency != CurrencyNames.None)
			{
				GlobalEvent<CurrencyNames>.Register(GlobalEventType.CURRENCY_UPDATED, OnCurrencyUpdated);
			}
		}

		private void RegisterGlobalEventCollideWithWall()
		{
			GlobalEvent<SID, FVNames>.Register(GlobalEventType.CHARACTER_COLLIDE_WITH_WALL, OnCharacterCollideWithWall);
		}

		private void UnregisterGlobalEventCollideWithWall()
		{
			GlobalEvent<SID, FVNames>.Unregister(GlobalEventType.CHARACTER_COLLIDE_WITH_WALL, OnCharacterCollideWithWall);
		}

		/// <summary>
		/// Fires when the character hit a wall under the forced velocity named in
		/// ConditionTargetFV; TryExecute runs first, so its probability roll happens even when the
		/// FV name does not match.
		/// </summary>
		private void OnCharacterCollideWithWall(SID sid, FVNames fvName)
		{
			Character character = CharacterManager.Instance.Find(sid);
			if (character != null)
			{
				if (TryExecute(character))
				{
					if (passiveData.ConditionTargetFV == fvName)
					{
						Execute(character.position, character.MyVital);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same Owner.Type choice as RegisterGlobalEventHitEnemy.
		/// </summary>
		private void UnregisterGlobalEventHitEnemy()
		{
			if (Owner.Type == CharacterTypes.Player)
			{
				GlobalEvent<DamageInfo>.Unregister(GlobalEventType.PLAYER_CHARACTER_ATTACK_ENEMY, OnPlayerCharacterAttackEnemy);
			}
			else
			{
				GlobalEvent<DamageInfo>.Unregister(GlobalEventType.MONSTER_CHARACTER_ATTACK_ENEMY, OnMonsterCharacterAttackEnemy);
			}
		}

		private void UnregisterGlobalEventKillEnemy()
		{
			GlobalEvent<DamageInfo>.Unregister(GlobalEventType.PLAYER_CHARACTER_KILL_MONSTER, OnPlayerCharacterKillMonster);
		}

		private void UnregisterGlobalEventHitedPlayer()
		{
			GlobalEvent<DamageInfo>.Unregister(GlobalEventType.PLAYER_CHARACTER_DAMAGED, OnPlayerCharacterDamaged);
		}

		private void UnregisterGlobalEventBreakBarrier()
		{
			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_BARRIER_BREAKED, OnPlayerCharacterBarrierBreaked);
		}

		private void UnregisterGlobalEventRecoveryHealth()
		{
			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_HEALED, OnPlayerCharacterHealed);
		}

		private void UnregisterGlobalEventChangedMana()
		{
			GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_MANA_VALUE_CHANGED, OnPlayerCharacterManaChanged);
		}

		private void UnregisterGlobalEventDestroyBreakable()
		{
			GlobalEvent<Transform>.Unregister(GlobalEventType.BREAKABLE_DESTROY, OnBreakableDestroy);
		}

		private void UnregisterGlobalEventAddBuff()
		{
			GlobalEvent<SID, int>.Unregister(GlobalEventType.CHARACTER_BUFF_ADDED, OnMonsterCharacterBuffAdded);
		}

		private void UnregisterGlobalEventAddStack()
		{
			GlobalEvent<StackNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STACK_ADDED, OnPlayerCharacterStackUpdated);
			GlobalEvent<StackNames>.Unregister(GlobalEventType.PLAYER_CHARACTER_STACK_REMOVED, OnPlayerCharacterStackUpdated);
		}

		/// <summary>
		/// Unsubscribes the same groups that RegisterGlobalEventAnimation subscribed, based on the
		/// current TriggerAttackMethods.
		/// </summary>
		private void UnregisterGlobalEventAnimation()
		{
			if (ContainsTrigger(PassiveTriggerAttackMethods.AirAttack))
			{
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_START, OnPlayerCharacterAirAttackAnimationStart);
				GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_EVENT, OnPlayerCharacterAirAttackAnimationEvent);
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_AIR_ATTACK_ANIMATION_END, OnPlayerCharacterAirAttackAnimationEnd);
			}
			if (ContainsTrigger(PassiveTriggerAttackMethods.Attack))
			{
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_START, OnPlayerCharacterAttackAnimationStart);
				GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_EVENT, OnPlayerCharacterAttackAnimationEvent);
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_ATTACK_ANIMATION_END, OnPlayerCharacterAttackAnimationEnd);
			}
			if (ContainsTrigger(PassiveTriggerAttackMethods.Skill))
			{
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_START, OnPlayerCharacterSkillAttackAnimationStart);
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SKILL_ATTACK_ANIMATION_END, OnPlayerCharacterSkillAttackAnimationEnd);
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SKILL_ANIMATION_EVENT, OnPlayerCharacterSkillAnimationEvent);
			}
			if (ContainsTrigger(PassiveTriggerAttackMethods.Dash) || ContainsTrigger(PassiveTriggerAttackMethods.DashAttack))
			{
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_DASH_ANIMATION_START, OnPlayerCharacterDashAnimationStart);
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_DASH_ANIMATION_END, OnPlayerCharacterDashAnimationEnd);
			}
		}

		private void UnregisterGlobalEventStartGame()
		{
			GlobalEvent.Unregister(GlobalEventType.GAME_STARTED, OnGameStarted);
		}

		/// <summary>
		/// Applies the same in-game stage gate as the registration, using the cached stage asset.
		/// </summary>
		private void UnregisterGlobalEventEnterStageFirst()
		{
			if (GameApp.data != null)
			{
				if (stageAsset == null)
				{
					stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
				}

				if (stageAsset.CheckIngameStage())
				{
					GlobalEvent.Unregister(GlobalEventType.STAGE_FIRST_STARTED, OnStageStarted);
				}
			}
		}

		/// <summary>
		/// Unsubscribes the stage start event without the stage gate used when registering.
		/// </summary>
		private void UnregisterGlobalEventEnterStage()
		{
			GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		private void UnregisterGlobalEventStartBattle()
		{
			if (GameApp.data != null)
			{
				if (stageAsset == null)
				{
					stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
				}

				if (stageAsset.CheckIngameStage())
				{
					GlobalEvent.Unregister(GlobalEventType.STAGE_PORT_OPERATE, OnBattleStarted);
					GlobalEvent<BattleTypes>.Unregister(GlobalEventType.BOSS_ROOM_STARTED, OnBossRoomStarted);
				}
			}
		}

		private void UnregisterGlobalEventClearBattle()
		{
			GlobalEvent.Unregister(GlobalEventType.BATTLE_ROOM_CLEARED, OnBattleRoomCleared);
		}

		private void UnregisterGlobalEventGetCurrency()
		{
			if (passiveData.TriggerCurrency != CurrencyNames.None)
			{
				GlobalEvent<CurrencyNames>.Unregister(GlobalEventType.CURRENCY_UPDATED, OnCurrencyUpdated);
			}
		}

		/// <summary>
		/// Start and End animation handlers fire only when TriggerTime matches that phase of the
		/// animation.
		/// </summary>
		private void OnPlayerCharacterDashAnimationStart()
		{
			if (passiveData.TriggerTime != PassiveTriggerTime.Start) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		private void OnPlayerCharacterDashAnimationEnd()
		{
			if (passiveData.TriggerTime != PassiveTriggerTime.End) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		private void OnPlayerCharacterAirAttackAnimationStart()
		{
			if (passiveData.TriggerTime != PassiveTriggerTime.Start) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		/// <summary>
		/// Mid-animation event for air attacks; requires a player owner and does not look at
		/// TriggerTime or the order value.
		/// </summary>
		private void OnPlayerCharacterAirAttackAnimationEvent(int order)
		{
			if (Owner is PlayerCharacter == false) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		private void OnPlayerCharacterAirAttackAnimationEnd()
		{
			if (passiveData.TriggerTime != PassiveTriggerTime.End) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		private void OnPlayerCharacterAttackAnimationStart()
		{
			if (passiveData.TriggerTime != PassiveTriggerTime.Start) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		/// <summary>
		/// The hit whose order equals the weapon's maximum attack order counts as a power attack;
		/// for example with max 3, order 3 needs PowerAttack in the triggers and orders 1 or 2 need
		/// Attack.
		/// </summary>
		private void OnPlayerCharacterAttackAnimationEvent(int order)
		{
			if (Owner is PlayerCharacter == false) { return; }

			if (Owner.attackSystem.WeaponAttackOrder.max == order)
			{
				// Power Attack
				if (!ContainsTrigger(PassiveTriggerAttackMethods.PowerAttack)) { return; }
			}
			else
			{
				if (!ContainsTrigger(PassiveTriggerAttackMethods.Attack)) { return; }
			}

			if (TryExecute())
			{
				Execute();
			}
		}
		private void OnPlayerCharacterAttackAnimationEnd()
		{
			if (passiveData.TriggerTime != PassiveTriggerTime.End) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		private void OnPlayerCharacterSkillAttackAnimationStart()
		{
			if (passiveData.TriggerTime != PassiveTriggerTime.Start) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		private void OnPlayerCharacterSkillAttackAnimationEnd()
		{
			if (passiveData.TriggerTime != PassiveTriggerTime.End) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}
		/// <summary>
		/// Player hit handler: filters on critical state, first hit for Start timing, attack order,
		/// damage index and attack method before the full gate chain.
		/// </summary>
		private void OnPlayerCharacterAttackEnemy(DamageInfo damageInfo)
		{
			if (damageInfo == null)
			{
				return;
			}

			if (!CheckCritical(damageInfo.isCritical))
			{
				return;
			}

			// With Start timing only the first damage instance of an attack (index 0) can fire the
			// passive.
			if (passiveData.TriggerTime == PassiveTriggerTime.Start)
			{
				if (damageInfo.DamageIndex != 0)
				{
					LogWarning("passive({0})의 트리거 타입이 [Start]일 때 데미지 인덱스가 0이 아닙니다. Damage Index: {1}",
						LogString.ToLogString(PassiveName),
						damageInfo.DamageIndex);
					return;
				}
			}

			if (!CheckAttackOrder(damageInfo.AttackOrder))
			{
				return;
			}

			if (!CheckDamageIndex(damageInfo.DamageIndex))
			{
				return;
			}

			// Maps the hit's hitmark and attack method to a trigger kind and upgrades Attack to
			// PowerAttack; a None result fails ContainsTrigger and ends the handler.
			PassiveTriggerAttackMethods trigger = ConvertAttackMethodToPassiveTrigger(damageInfo);
			trigger = ConvertPassiveTriggerWithPownerAttack(trigger, damageInfo.IsPowerAttack);
			if (!ContainsTrigger(trigger))
			{
				return;
			}

			if (TryExecute(damageInfo))
			{
				// The hit's result damage is handed to the attack entity before execution.
				SetCustomReferenceValue(damageInfo.resultDamageValue);
				Execute(damageInfo);
			}
		}
		/// <summary>
		/// Non-player hit handler; the event is shared by all such characters, so CheckAttacker
		/// first drops hits made by anyone other than this passive's owner.
		/// </summary>
		private void OnMonsterCharacterAttackEnemy(DamageInfo damageInfo)
		{
			if (damageInfo == null)
			{
				return;
			}

			if (!CheckAttacker(damageInfo.attacker))
			{
				return;
			}

			if (!CheckCritical(damageInfo.isCritical))
			{
				return;
			}

			if (passiveData.TriggerTime == PassiveTriggerTime.Start)
			{
				if (damageInfo.DamageIndex != 0)
				{
					LogWarning("passive({0})의 트리거 타입이 [Start]일 때 데미지 인덱스가 0이 아닙니다. Damage Index: {1}",
						LogString.ToLogString(PassiveName),
						damageInfo.DamageIndex);
					return;
				}
			}

			if (!CheckAttackOrder(damageInfo.AttackOrder))
			{
				return;
			}

			if (!CheckDamageIndex(damageInfo.DamageIndex))
			{
				return;
			}

			PassiveTriggerAttackMethods trigger = ConvertAttackMethodToPassiveTrigger(damageInfo);
			trigger = ConvertPassiveTriggerWithPownerAttack(trigger, damageInfo.IsPowerAttack);
			if (!ContainsTrigger(trigger))
			{
				return;
			}

			if (!TryTriggerTargetLayer(damageInfo.targetVital))
			{
				return;
			}

			if (!TryTriggerTargetCharacter(damageInfo.targetCharacter))
			{
				return;
			}

			if (!TryTriggerAttackerLayer(damageInfo.attacker))
			{
				return;
			}

			if (!TryTriggerAttackerCharacter(damageInfo.attacker))
			{
				return;
			}

			if (TryExecute(damageInfo))
			{
				SetCustomReferenceValue(damageInfo.resultDamageValue);
				// Uses the targeted Execute with the hit's attack position, so the hit's charge
				// rate is not forwarded.
				Execute(damageInfo.AttackPosition, damageInfo.targetVital);
			}
		}

		/// <summary>
		/// Kill handler; the effect is placed at the killed target's position with that target's
		/// vital.
		/// </summary>
		private void OnPlayerCharacterKillMonster(DamageInfo damageInfo)
		{
			PassiveTriggerAttackMethods trigger = ConvertAttackMethodToPassiveTrigger(damageInfo);
			trigger = ConvertPassiveTriggerWithPownerAttack(trigger, damageInfo.IsPowerAttack);
			if (!CheckAttackOrder(damageInfo.AttackOrder))
			{
				return;
			}

			if (!CheckDamageIndex(damageInfo.DamageIndex))
			{
				return;
			}

			if (!ContainsTrigger(trigger))
			{
				return;
			}

			if (!TryExecute(damageInfo))
			{
				return;
			}

			SetCustomReferenceValue(damageInfo.resultDamageValue);
			Execute(damageInfo.targetVital.position, damageInfo.targetVital);
		}
		/// <summary>
		/// Skill animation event fires only for a player owner, Event timing and a Skill trigger.
		/// </summary>
		private void OnPlayerCharacterSkillAnimationEvent()
		{
			if (Owner is PlayerCharacter == false) { return; }
			if (passiveData.TriggerTime != PassiveTriggerTime.Event) { return; }
			if (!ContainsTrigger(PassiveTriggerAttackMethods.Skill)) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}

		/// <summary>
		/// Damage taken by the player; on success the attacker's position and vital are used, so
		/// target buffs, stacks and forced velocity land on the attacker.
		/// </summary>
		private void OnPlayerCharacterDamaged(DamageInfo damageInfo)
		{
			if (TryExecute(damageInfo))
			{
				LogInfo("플레이어 캐릭터가 피해를 입었습니다. attacker:{0}, target:{1}, damage:{2}",
					ComponentEx.GetHierarchyPath(damageInfo.attacker),
					ComponentEx.GetHierarchyPath(damageInfo.targetCharacter),
					damageInfo.resultDamageValue);
				SetCustomReferenceValue(damageInfo.resultDamageValue);
				Execute(damageInfo.attacker.position, damageInfo.attacker.MyVital);
			}
			else
			{
				// With UseInverseCondition, a failed check takes the owner buffs away again, so
				// the buffs last only while the condition holds.
				if (passiveData.UseInverseCondition)
				{
					RemoveOwnerBuff();
				}
			}
		}

		/// <summary>
		/// Barrier breaks only fire while a player character exists.
		/// </summary>
		private void OnPlayerCharacterBarrierBreaked()
		{
			if (CharacterManager.playerCharacter != null)
			{
				if (TryExecute())
				{
					Execute();
				}
			}
		}

		/// <summary>
		/// Heal and mana handlers follow the same inverse rule: owner buffs are removed whenever
		/// the check fails.
		/// </summary>
		private void OnPlayerCharacterHealed()
		{
			if (TryExecute())
			{
				Execute();
			}
			else
			{
				if (passiveData.UseInverseCondition)
				{
					RemoveOwnerBuff();
				}
			}
		}

		private void OnPlayerCharacterManaChanged()
		{
			if (TryExecute())
			{
				Execute();
			}
			else
			{
				if (passiveData.UseInverseCondition)
				{
					RemoveOwnerBuff();
				}
			}
		}

		private void OnGameStarted()
		{
			if (TryExecute())
			{
				Execute();
			}
		}

		private void OnStageStarted()
		{
			if (TryExecute())
			{
				Execute();
			}
		}

		private void OnBattleStarted()
		{
			if (TryExecute())
			{
				Execute();
			}
		}

		private void OnBossRoomStarted(BattleTypes battleType)
		{
			if (TryExecute())
			{
				Execute();
			}
		}

		private void OnBattleRoomCleared()
		{
			if (TryExecute())
			{
				Execute();
			}
		}

		/// <summary>
		/// Fires only for the currency named in the data.
		/// </summary>
		private void OnCurrencyUpdated(CurrencyNames currencyName)
		{
			if (passiveData.TriggerCurrency != currencyName) { return; }

			if (TryExecute())
			{
				Execute();
			}
		}

		/// <summary>
		/// The effect is placed at the destroyed object's position with no damage reference.
		/// </summary>
		private void OnBreakableDestroy(Transform target)
		{
			if (TryExecute())
			{
				SetCustomReferenceValue(0);
				Execute(target.position);
			}
		}

		/// <summary>
		/// Any buff added to a living character can fire this; buffTID is not read, and the effect
		/// starts at this entity's position aimed at that character.
		/// </summary>
		private void OnMonsterCharacterBuffAdded(SID sid, int buffTID)
		{
			Character character = CharacterManager.Instance.Find(sid);
			if (character != null)
			{
				if (!character.MyVital.CheckDied())
				{
					if (TryExecute(character))
					{
						SetCustomReferenceValue(0);
						Execute(this.position, character.MyVital);
					}
				}
			}
		}

		/// <summary>
		/// Any stack change re-checks the passive; with UseInverseCondition a failure also despawns
		/// the attack entity and restores swapped animations and hitmarks.
		/// </summary>
		private void OnPlayerCharacterStackUpdated(StackNames stackName)
		{
			if (TryExecute())
			{
				Execute();
			}
			else
			{
				if (passiveData.UseInverseCondition)
				{
					RemoveOwnerBuff();
					DespawnAttackEntity();
					RollbackAttackEntity();
				}
			}
		}

		#endregion Triggers

		#region TriggerComparer

		/// <summary>
		/// 패시브 발동 타입을 수동으로 실행합니다.
		/// </summary>
		public void ExecuteTrigger(PassiveTriggerConditions condition)
		{
			for (int i = 0; i < passiveData.TriggerConditions.Length; i++)
			{
				if (passiveData.TriggerConditions[i] == condition)
				{
					if (TryExecute())
					{
						Execute();
					}
				}
			}
		}

		/// <summary>
		/// Player hitmarks map to weapon trigger kinds, where an attack becomes PowerAttack,
		/// AirAttack when the attacker is not grounded, or Attack; core hitmarks map to the core
		/// kinds, and anything else gives None.
		/// </summary>
		private PassiveTriggerAttackMethods ConvertAttackMethodToPassiveTrigger(DamageInfo damageInfo)
		{
			if (damageInfo.CheckPlayerAttackHitmark())
			{
				if (XAttackComparer.IsAttack(damageInfo.AttackMethod))
				{
					if (damageInfo.IsPowerAttack)
					{
						return PassiveTriggerAttackMethods.PowerAttack;
					}

					if (!damageInfo.attacker.collisionController.IsGrounded)
					{
						return PassiveTriggerAttackMethods.AirAttack;
					}

					return PassiveTriggerAttackMethods.Attack;
				}
				else if (XAttackComparer.IsCharge(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.Charge;
				}
				else if (XAttackComparer.IsSkill(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.Skill;
				}
				else if (XAttackComparer.IsDash(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.DashAttack;
				}
				else if (XAttackComparer.IsSubWeapon(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.SubWeapon;
				}
			}
			else if (damageInfo.CheckCoreAttackHitmark())
			{
				if (XAttackComparer.IsAttack(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.CoreAttack;
				}
				else if (XAttackComparer.IsCharge(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.CoreCharge;
				}
				else if (XAttackComparer.IsSkill(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.CoreSkillAttack;
				}
				else if (XAttackComparer.IsDash(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.CoreDashAttack;
				}
				else if (XAttackComparer.IsSubWeapon(damageInfo.AttackMethod))
				{
					return PassiveTriggerAttackMethods.CoreSubWeapon;
				}
			}

			return PassiveTriggerAttackMethods.None;
		}

		/// <summary>
		/// Only Attack is upgraded to PowerAttack; every other trigger kind is returned unchanged.
		/// </summary>
		private PassiveTriggerAttackMethods ConvertPassiveTriggerWithPownerAttack(PassiveTriggerAttackMethods trigger, bool isPowerAttack)
		{
			if (trigger == PassiveTriggerAttackMethods.Attack)
			{
				if (isPowerAttack)
				{
					return PassiveTriggerAttackMethods.PowerAttack;
				}
			}

			return trigger;
		}

		#endregion TriggerComparer

		#region Condition

		/// <summary>
		/// 공격자를 검사합니다.
		/// </summary>
		private bool CheckAttacker(Character attacker)
		{
			if (attacker != null && Owner != null)
			{
				return Owner.SID == attacker.SID;
			}

			LogWarning("캐릭터 패시브) {0}, 공격자가 캐릭터와 같지 않습니다.",
				LogString.ToLogString(PassiveName));
			return false;
		}

		/// <summary>
		/// Data indices are 1-based with 0 meaning no rule, while damageIndex is 0-based; for
		/// example TriggetDamageIndex 2 fires only on damage index 1, and TriggerIgnoreDamageIndex
		/// 1 skips index 0.
		/// </summary>
		private bool CheckDamageIndex(int damageIndex)
		{
			if (passiveData.TriggetDamageIndex != 0)
			{
				if (passiveData.TriggetDamageIndex - 1 != damageIndex)
				{
					LogWarning("캐릭터 패시브) {0}, 피해 인덱스와 같지 않습니다. Trigger Order: {1} != {2}",
						LogString.ToLogString(PassiveName),
						passiveData.TriggetDamageIndex,
						damageIndex);
					return false;
				}
			}

			if (passiveData.TriggerIgnoreDamageIndex != 0)
			{
				if (passiveData.TriggerIgnoreDamageIndex - 1 == damageIndex)
				{
					LogWarning("캐릭터 패시브) {0}, 무시하는 피해 인덱스와 같습니다. Trigger Ignore Order: {1} == {2}",
						LogString.ToLogString(PassiveName),
						passiveData.TriggerIgnoreDamageIndex,
						damageIndex);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Zero accepts any attack order; otherwise the order must match exactly.
		/// </summary>
		private bool CheckAttackOrder(int attackOrder)
		{
			if (passiveData.TriggerAttackOrder != 0)
			{
				if (passiveData.TriggerAttackOrder != attackOrder)
				{
					LogWarning("캐릭터 패시브) {0}, 공격 순서가 같지 않습니다. Trigger Attack Order: {1} != {2}",
						LogString.ToLogString(PassiveName),
						passiveData.TriggerAttackOrder,
						attackOrder);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// None never matches; an All entry matches any other trigger kind.
		/// </summary>
		private bool ContainsTrigger(PassiveTriggerAttackMethods trigger)
		{
			if (trigger == PassiveTriggerAttackMethods.None)
			{
				return false;
			}

			for (int i = 0; i < passiveData.TriggerAttackMethods.Length; i++)
			{
				if (passiveData.TriggerAttackMethods[i] == PassiveTriggerAttackMethods.All)
				{
					return true;
				}

				if (passiveData.TriggerAttackMethods[i] == trigger)
				{
					return true;
				}
			}

			LogWarning("Passive({0})의 공격 방식이 설정되지 않았습니다. Trigger: {1}",
				LogString.ToLogString(PassiveName),
				trigger);

			return false;
		}

		/// <summary>
		/// GameMasks.None accepts any target; otherwise the target vital's layer must be in the
		/// converted mask, and a missing target is an error.
		/// </summary>
		private bool TryTriggerTargetLayer(Vital targetVital)
		{
			if (passiveData.TriggerTargetLayer == GameMasks.None)
			{
				return true;
			}

			if (targetVital != null)
			{
				LayerMask mask = GameLayer.ConvertMask(passiveData.TriggerTargetLayer);
				if (GameLayer.Mask.IsInMask(targetVital.gameObject.layer, mask))
				{
					return true;
				}

				LogWarning("Passive({0})의 타겟 바이탈 레이어와 같지 않습니다. target: {1}, Trigger Target`s Layer:({2}). TargetVital`s Layer:{3}",
					LogString.ToLogString(PassiveName),
					ComponentEx.GetHierarchyPath(targetVital),
					passiveData.TriggerTargetLayer,
					LayerMask.LayerToName(targetVital.gameObject.layer));
				return false;
			}

			Log.Error("PassiveEntity({0})의 타겟이 설정되어있지 않습니다.", LogString.ToLogString(PassiveName));
			return false;
		}

		/// <summary>
		/// Same layer rule as the target check, applied to the attacker's game object.
		/// </summary>
		private bool TryTriggerAttackerLayer(Character attacker)
		{
			if (passiveData.TriggerAttackerLayer == GameMasks.None)
			{
				return true;
			}

			if (attacker != null)
			{
				LayerMask mask = GameLayer.ConvertMask(passiveData.TriggerAttackerLayer);
				if (GameLayer.Mask.IsInMask(attacker.gameObject.layer, mask))
				{
					return true;
				}

				LogWarning("Passive({0})의 공격자 바이탈 레이어가 같지 않습니다. Trigger Attacker`s Layer: {1}. Attacker Vital`s Layer:{2}",
					LogString.ToLogString(PassiveName),
					passiveData.TriggerAttackerLayer,
					LayerMask.LayerToName(attacker.gameObject.layer));
				return false;
			}

			Log.Error("PassiveEntity({0})의 공격자가 설정되어있지 않습니다.", LogString.ToLogString(PassiveName));
			return false;
		}

		/// <summary>
		/// A None entry reached first accepts any target, even a null one; otherwise the target
		/// must exist and match one of the listed types.
		/// </summary>
		private bool TryTriggerTargetCharacter(Character targetCharacter)
		{
			if (passiveData == null)
			{
				return false;
			}

			CharacterTypes triggerTargetCharacter = CharacterTypes.None;

			for (int i = 0; i < passiveData.TriggerTargetCharacters.Length; i++)
			{
				triggerTargetCharacter = passiveData.TriggerTargetCharacters[i];
				if (triggerTargetCharacter == CharacterTypes.None)
				{
					// Any
					return true;
				}

				if (targetCharacter == null)
				{
					Log.Error("PassiveEntity({0})의 타겟 캐릭터가 설정되어있지 않습니다. Data Target Character Type: {1}", LogString.ToLogString(PassiveName), triggerTargetCharacter);
					return false;
				}

				if (targetCharacter.Type == triggerTargetCharacter)
				{
					return true;
				}
			}

			LogWarning("PassiveEntity({0})의 타겟 캐릭터의 타입이 같지 않습니다. {1} != {2}, {3}",
				LogString.ToLogString(PassiveName),
				triggerTargetCharacter,
				targetCharacter.Type,
				ComponentEx.GetHierarchyPath(targetCharacter));
			return false;
		}

		/// <summary>
		/// None accepts any attacker; otherwise the attacker must exist and have exactly that type.
		/// </summary>
		private bool TryTriggerAttackerCharacter(Character attacker)
		{
			if (passiveData.TriggerAttackerCharacter == CharacterTypes.None)
			{
				return true;
			}

			if (attacker != null)
			{
				if (attacker.Type == passiveData.TriggerAttackerCharacter)
				{
					return true;
				}

				LogWarning("Passive({0})의 공격자 캐릭터 타입이 같지 않습니다. Trigger Attacker`s Type: {1}. Attacker Character`s Type:{2}",
					LogString.ToLogString(PassiveName),
					passiveData.TriggerAttackerCharacter,
					attacker.Type);
				return false;
			}

			Log.Error("PassiveEntity({0})의 공격자가 설정되어있지 않습니다.", LogString.ToLogString(PassiveName));
			return false;
		}

		/// <summary>
		/// When the data asks for it, each successful execution upgrades the named gear in the game
		/// data once.
		/// </summary>
		private void GearLeveUp()
		{
			if (!passiveData.IsLevelUp)
			{
				return;
			}

			if (passiveData.Gear != GearNames.None)
			{
				GameApp.data.gear.Upgrade(passiveData.Gear);
			}
		}

		/// <summary>
		/// 조건에 수치를 추가해서 반환합니다. (갯수가 증가할수록 조건이 성공하기 쉬어집니다.)
		/// </summary>
		protected float GetConditionAddValue()
		{
			if (Level > 1)
			{
				// 특정 레벨에 도달하면 조건을 증가
				if (passiveData.AllowedLevelConditionValue != 0)
				{
					if (Level >= passiveData.AllowedLevelConditionValue)
					{
						return passiveData.ConditionAddValue;
					}
				}
				else
				{
					return passiveData.ConditionAddValue * (Level - 1);
				}
			}

			return 0f;
		}

		#endregion Condition

		/// <summary>
		/// Shows the passive's name as floating text over the owner, if there is one.
		/// </summary>
		private void SpawnFloatyText()
		{
			if (Owner != null)
			{
				Owner.SpawnFloatyPassiveText(PassiveName);
			}
		}

		#region Log

		/// <summary>
		/// All logs go through the asset manager under the Passive category so they can be filtered
		/// together.
		/// </summary>
		private void LogInfo(string format, params object[] args)
		{
			AssetManager.LogInfo(LogInfoTypes.Passive, format, args);
		}

		private void LogWarning(string format, params object[] args)
		{
			AssetManager.LogWarning(LogInfoTypes.Passive, format, args);
		}

		#endregion Log
	}
}
