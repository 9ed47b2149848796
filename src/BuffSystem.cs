/*
 * Manages the buffs on one character. Add looks up the buff data and passes it through TryAdd's
 * checks: owner death, immunity, a random probability roll and incompatible-buff priority. If
 * those pass, it spawns a BuffEntity under this transform, adds a BuffState clone whose flags
 * restrict actions, bumps a stack and registers the buff's immunities. Remove and Clear undo the
 * entity, state and immunity parts, and restore animation, renderer and weapon visuals from
 * whatever states remain. IsBlocked and IsImmuneBuff let other systems query the combined effect.
 * Owner must be set before Add or LevelUp, because TryAdd and TryLevelUp read Owner.MyVital
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
	public class BuffSystem : XBehaviour
	{
		/// <summary>
		/// One BuffEntity per added buff, matched by TID; ContainsKey and Remove scan it linearly.
		/// </summary>
		public List<BuffEntity> Entities = new List<BuffEntity>();

		/// <summary>
		/// Only buffs that have a state asset get an entry here, so a TID can be in Entities
		/// without a matching BuffState.
		/// </summary>
		public List<BuffState> States = new List<BuffState>();

		/// <summary>
		/// Kept as a list of TIDs rather than a set, so two buffs granting the same immunity add it
		/// twice, and removing one buff's immunities leaves the other's copy in place.
		/// </summary>
		public List<int> ImmuneBuffs = new List<int>();


		public Character Owner;

		/// <summary>
		/// 적용 중인 버프 상태 중 하나라도 해당 플래그를 허용하지 않으면 막힌 것으로 판단
		/// </summary>
		public bool IsBlocked(int flag)
		{
			// Flags combine by AND: one state lacking the flag blocks it. For example, with two
			// states where only one has move false, IsBlocked(BuffState.Move) is true. With no
			// states, nothing is blocked.
			for (int i = 0; i < this.States.Count; i++)
			{
				if (States[i].HasFlag(flag) == false)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsBlockedFV(int FVTID)
		{
			FVNames FVName = BitConvert.IntToEnum32<FVNames>(FVTID);

			// Unlike IsBlocked, this reads the ImmuneFVs arrays on the entities, not the BuffState
			// flags.
			for (int i = 0; i < this.Entities.Count; i++)
			{
				if (Entities[i].ImmuneFVs != null)
				{
					for (int j = 0; j < Entities[i].ImmuneFVs.Length; j++)
					{
						if (Entities[i].ImmuneFVs[j] == FVName)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		private bool CheckProbability(BuffNames buffName, float probability)
		{
			// A probability of about zero is treated as "always apply" rather than "never".
			// Otherwise a value of 0.3 passes when Random.value falls below 0.3, about 30% of
			// rolls.
			if (!Mathf.Approximately(probability, 0f))
			{
				if ((UnityEngine.Random.value) < probability)
				{
					return true;
				}
                else
                {
					LogWarning("Buff({0}) Probaility. {1}/{2}%",
					LogString.ToLogString(buffName), UnityEngine.Random.value * 100f, probability * 100f);

					return false;
				} 
			}

			return true;
		}

		public bool ContainsKey(int buffTID)
		{
			// Matches any entity with this TID, whether or not its GameObject is active, unlike
			// Find.
			if (Entities == null || Entities.Count == 0)
			{
				return false;
			}

			for (int i = 0; i < Entities.Count; ++i)
			{
				if (Entities[i].TID == buffTID)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// <para> 버프 </para>
		/// </summary>
		public bool ContainsKey(BuffNames buffName)
		{
			int buffTID = BitConvert.Enum32ToInt(buffName);
			return ContainsKey(buffTID);
		}

		public bool ContainsCoreBuff(CoreTypes coreType)
		{
			for (int i = 0; i < this.Entities.Count; ++i)
			{
				if (Entities[i].CoreType == coreType)
				{
					return true;
				}
			}

			return false;
		}

		private bool TryAdd(BuffData buffData)
		{
			if (Owner.MyVital.CheckDied() == true)
			{
				return false;
			}

			if (buffData == null)
			{
				return false;
			}

			// 면역 버프 체크
			if (IsImmuneBuff(buffData.TID))
			{
				SpawnImmuneFloatyText();
				return false;
			}

			// 확률체크
			if (!CheckProbability(buffData.Name, buffData.Probability))
			{
				return false;
			}

			// 호환불가 버프 체크
			if (ContainsKey(buffData.Incompatible))
			{
				// A new buff of equal Priority replaces the incompatible one.
				BuffData incompatibleBuffData = JsonDataManager.FindBuffDataClone(buffData.Incompatible);
				// Passing this check has a side effect: the incompatible buff is fully removed
				// before the new one is added. For example, an existing Priority 3 blocks a new
				// Priority 2 buff, while a new Priority 3 or 4 buff evicts it.
				if (incompatibleBuffData.Priority > buffData.Priority)
				{
					LogWarning("호환불가 버프를 무시합니다. {0}", LogString.ToLogString(buffData.Name));
					return false;
				}
				else
				{
					LogInfo("호환불가 버프를 삭제합니다. {0}", LogString.ToLogString(buffData.Incompatible));
					Remove(buffData.Incompatible);
				}
			}

			return true;
		}

		/// <summary>
		/// 등급, 레벨 1로 버프 추가
		/// </summary>
		public void Add(BuffNames buffName)
		{
			if (buffName == BuffNames.None)
			{
				return;
			}

			int buffTID = BitConvert.Enum32ToInt(buffName);
			// The single-argument overload always adds at grade 1, level 1.
			Add(buffTID, 1, 1);
		}

		public void Add(BuffNames buffName, int grade, int level)
		{
			if (buffName == BuffNames.None)
			{
				return;
			}

			int buffTID = BitConvert.Enum32ToInt(buffName);
			Add(buffTID, grade, level);
		}

		public void Add(int buffTID, int grade, int level)
		{
			// FindBuffDataClone can return null for an unknown TID; TryAdd rejects that before any
			// field is read.
			BuffData buffData = JsonDataManager.FindBuffDataClone(buffTID);
			if (!this.TryAdd(buffData))
			{
				return;
			}

			// 버프 엔티티 생성

			SpawnBuffEntity(buffTID, grade, level, Owner);

			// 버프 상태 추가

			AddState(buffTID, buffData.Duration);

			AddStack(buffData, grade, level, Owner);

			// Spawn 공용

			AddImmuneBuffs(buffData.ImmuneBuffs);
			SpawnBuffStateFloatyText(buffData.Name);
			SpawnVFX(buffData.CharacterVFX);

			LogInfo("버프를 추가합니다. {0}", LogString.ToLogString(buffData.Name));

			// Sent last, after the entity, state, stack and immunities are in place, so listeners
			// see the finished buff.
			GlobalEvent<SID, int>.Send(
				GlobalEventType.CHARACTER_BUFF_ADDED,
				Owner.SID, buffTID);
		}

		/// <summary>
		/// 버프 레벨업 처리
		/// </summary>
		public void LevelUp(BuffNames buffName)
		{
			int buffTID = BitConvert.Enum32ToInt(buffName);
			LevelUp(buffTID);
		}

		private bool TryLevelUp(BuffData buffData)
		{
			if (Owner.MyVital.CheckDied() == true)
			{
				return false;
			}

			if (buffData == null)
			{
				return false;
			}

			if (!ContainsKey(buffData.TID))
			{
				return false;
			}

			BuffEntity buffEntity = Find(buffData.TID);

			// Only Overlap buffs can level up. A MaxLevel of 0 or less means no cap.
			if (buffData.Application != BuffApplications.Overlap)
			{
				LogWarning("버프를 레벨업 시킬 수 없습니다. 버프의 Application 값이 'Overlap Buff' 아닙니다. {0}",
					LogString.ToLogString(buffData.Name));
				return false;
			}

			if (buffData.MaxLevel > 0)
			{
				if (buffEntity.Level >= buffData.MaxLevel)
				{
					LogWarning("버프를 레벨업 시킬 수 없습니다. 버프의 최대레벨에 도달했습니다. {0}, Level: {1}/{2}",
						LogString.ToLogString(buffData.Name), buffEntity.Level, buffData.MaxLevel);

					// At the cap the buff is refreshed with its current grade and level instead of
					// levelling. For example, MaxLevel 3 at Level 3 calls Replace(grade, 3) and
					// stops.
					Replace(buffData.TID, buffEntity.Grade, buffEntity.Level);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 버프 레벨업 처리. 보유하고 있을때만 업글 가능.
		/// </summary>
		public void LevelUp(int buffTID)
		{
			BuffData buffData = JsonDataManager.FindBuffDataClone(buffTID);
			if (!TryLevelUp(buffData))
			{
				return;
			}

			BuffEntity buffEntity = Find(buffTID);
			buffEntity.Levelup();

			// The state is re-added only if missing, so levelling never stacks duplicate
			// BuffStates. If the buff has no state asset, AddState adds nothing again.
			if (!ContainsState(buffTID))
			{
				AddState(buffTID, buffData.Duration);
			}

			// AddStack uses neither grade nor level; each level-up adds one to the stack count.
			AddStack(buffData, buffEntity.Grade, buffEntity.Level + 1, Owner);

			LogInfo("버프를 설정합니다. {0}, Grade:{1}, Level:{2}", LogString.ToLogString(buffData.Name), buffEntity.Grade, buffEntity.Level);
		}

		public void Replace(BuffNames buffName, int grade, int level)
		{
			int buffTID = BitConvert.Enum32ToInt(buffName);
			Replace(buffTID, grade, level);
		}

		/// <summary>
		/// Does nothing unless the buff is held and its entity is active, because Find skips
		/// inactive entities.
		/// </summary>
		private void Replace(int buffTID, int grade, int level)
		{
			if (ContainsKey(buffTID))
			{
				BuffEntity buffEntity = Find(buffTID);
				if (buffEntity != null)
				{
					buffEntity.Replace(grade, level);
				}
			}
		}

		public void Remove(BuffNames buffName)
		{
			int buffTID = BitConvert.Enum32ToInt(buffName);
			Remove(buffTID);
		}

		public void Remove(int buffTID)
		{
			for (int i = 0; i < Entities.Count; i++)
			{
				if (Entities[i].TID == buffTID)
				{
					// The state is released before Deactivated so the animation and renderer
					// restoration runs while the entity still exists.
					RemoveState(buffTID);

					RemoveImmuneBuffs(Entities[i].ImmuneBuffs);

					Entities[i].Deactivated();
					// Deactivated may shrink Entities. If index i is no longer valid, the loop
					// stops without calling Despawn or RemoveAt.
					if (Entities.Count <= i)
						break;

					Entities[i].Despawn();
					Entities.RemoveAt(i);

					LogInfo("버프를 삭제합니다. {0}", LogString.ToLogString(BitConvert.IntToEnum32<BuffNames>(buffTID)));

					GlobalEvent<SID, int>.Send(
					GlobalEventType.CHARACTER_BUFF_REMOVED,
					Owner.SID, buffTID);
					// Only the first entity with this TID is removed per call.
					break;
				}
			}
		}

		public BuffEntity Find(BuffNames buffName)
		{
			int buffTID = BitConvert.Enum32ToInt(buffName);
			return Find(buffTID);
		}

		public BuffEntity Find(int buffTID)
		{
			if (this.Entities == null || this.Entities.Count == 0)
			{
				return null;
			}

			for (int i = 0; i < this.Entities.Count; i++)
			{
				// Both activeSelf and ActiveInHierarchy must hold, so a held but inactive buff is
				// reported as absent here.
				if (this.Entities[i].TID == buffTID &&
					Entities[i].gameObject.activeSelf &&
					Entities[i].ActiveInHierarchy)
				{
					return Entities[i];
				}
			}

			return null;
		}

		public void Clear()
		{
			if (Entities != null && Entities.Count > 0)
			{
				for (int i = 0; i < Entities.Count; i++)
				{
					// Null or inactive entities skip teardown, but Entities.Clear below still
					// drops them. No removal events are sent from Clear.
					if (Entities[i] == null)
						continue;

					if (Entities[i].gameObject.activeSelf == false
						|| Entities[i].ActiveInHierarchy == false)
						continue;

					Entities[i].Deactivated();
					Entities[i].Despawn();

					RemoveState(Entities[i].TID);

					LogInfo("버프를 모두 삭제합니다. {0}", LogString.ToLogString(Entities[i].BuffName));
				}

				Entities.Clear();
			}

			// States and ImmuneBuffs are wiped wholesale rather than per buff, so immunities from
			// any source are also lost.
			States.Clear();
			ImmuneBuffs.Clear();
		}

		#region Stack

		private void AddStack(BuffData data, int grade, int level, Character caster)
		{
			if (Owner == null)
			{
				return;
			}

			if (Owner.stackSystem == null)
			{
				return;
			}

			if (!data.UseStack)
			{
				return;
			}

			if (data.StackName == StackNames.None)
			{
				return;
			}

			LogInfo("버프-스택을 추가합니다. Buff:{0}, Stack:{1}", LogString.ToLogString(data.Name), data.StackName);

			// The stack entry is created on first use, then incremented once per call.
			if (!Owner.stackSystem.ContainsKey(data.StackName))
			{
				Owner.stackSystem.Add(data.StackName, Owner);
			}

			Owner.stackSystem.AddStackCount(data.StackName);
		}

		#endregion

		#region BuffState

		public bool ContainsState(BuffNames buffName)
		{
			for (int i = 0; i < States.Count; i++)
			{
				if (States[i].Name == buffName)
				{
					return true;
				}
			}

			return false;
		}

		private bool ContainsState(int buffTID)
		{
			for (int i = 0; i < States.Count; i++)
			{
				if (States[i].TID == buffTID)
				{
					return true;
				}
			}

			return false;
		}

		private void AddState(int buffTID, float buffDuration)
		{
			BuffState buffState = AssetManager.GetBuffStateClone(buffTID);
			if (buffState != null)
			{
				// Rebuilds the packed _State from the serialized booleans. HasFlag reads only
				// _State, so ApplyState depends on this running first.
				buffState.UpdateState();
				ApplyState(buffState, buffDuration);
				States.Add(buffState);
			}
		}

		/// <summary>
		/// Interrupts actions the new state forbids: each cleared flag stops the matching attack in
		/// progress. Renderer effects are exclusive in priority order: disable, then blink for the
		/// buff's duration, then colour.
		/// </summary>
		private void ApplyState(BuffState buffState, float buffDuration)
		{
			if (Owner == null)
			{
				return;
			}

			if (Owner.physicsController != null &&
				!buffState.HasFlag(BuffState.ForceVelocityOwner))
			{
				// If this state forbids the owner's own forced movement and such movement is
				// active, it is cancelled at once.
				if (Owner.physicsController.CheckAppliedOwnerForceVelocity())
				{
					Owner.physicsController.ResetForceVelocityExtern();
				}
			}

			if (Owner.attackSystem != null)
			{
				if (!buffState.HasFlag(BuffState.NormalAttack))
				{
					Owner.attackSystem.StopNormalAttack();
				}

				if (!buffState.HasFlag(BuffState.ChargeAttack))
				{
					Owner.attackSystem.StopChargeAttack();

					if (Owner.chargeSystem != null)
					{
						Owner.chargeSystem.ResetChargeValue();
						Owner.chargeSystem.ResetChargeComplete();
						Owner.chargeSystem.PlayResetChargeAnimation();
					}
				}

				if (!buffState.HasFlag(BuffState.Skill))
				{
					Owner.attackSystem.StopSkillAttack();
				}

				if (!buffState.HasFlag(BuffState.DashAttack))
				{
					Owner.attackSystem.StopDashAttack();
				}

				if (!buffState.HasFlag(BuffState.ForceJumpAttack))
				{
					Owner.attackSystem.StopForceJumpAttack();
				}
			}

			if (buffState.HasAnimation())
			{
				buffState.ApplyAnimation(Owner.characterAnimator);
			}

			if (buffState.NoWeaponType != NoWeaponTypes.HaveWeapon)
			{
				buffState.ApplyNoWeaponType(Owner.characterRenderer);
			}

			if (Owner.characterRenderer != null)
			{
				if (buffState.IsDisableRenderer)
				{
					Owner.DisableRenderer();
				}
				else if (buffState.IsBlinkRenderer)
				{
					Owner.BlinkRenderer(buffDuration);
				}
				else if (buffState.ColorName != ColorNames.None)
				{
					Owner.characterRenderer.StartMaterialColor(buffState.ColorName);
				}
			}
		}

		private void RemoveState(int buffTID)
		{
			// What to release is read from a fresh asset clone, not from the stored entry. Removal
			// happens first, so the release helpers below see only the remaining states.
			BuffState buffState = AssetManager.GetBuffStateClone(buffTID);
			if (buffState != null)
			{
				for (int i = 0; i < States.Count; i++)
				{
					if (States[i].TID == buffTID)
					{
						States.RemoveAt(i);
					}
				}

				ReleaseStateAnimation(buffState);
				ReleaseStateRenderer(buffState);
				ReleaseStateNoWeapon(buffState);
			}
		}

		private void ReleaseStateAnimation(BuffState buffState)
		{
			if (buffState.HasAnimation())
			{
				// Parameters go back to their defaults and speed is reset. Any remaining state
				// that drives the same parameter is then applied again so it regains control; this
				// also replays that state's AnimationName if it has one.
				buffState.ReleaseAnimation(Owner.characterAnimator);

				for (int i = 0; i < buffState.Animations.Length; i++)
				{
					var buffAnimation = buffState.Animations[i];

					for (int j = 0; j < States.Count; j++)
					{
						if (string.IsNullOrEmpty(buffAnimation.ParameterName))
						{
							continue;
						}

						if (!States[j].HasAnimationParameter(buffAnimation.ParameterName))
						{
							continue;
						}

						//	추가로 적용되어야 하는 버프가 있다면 즉시 반영 시켜준다.

						States[j].ApplyAnimation(Owner.characterAnimator);
					}
				}
			}
		}

		private void ReleaseStateRenderer(BuffState buffState)
		{
			// Only a disabled renderer is re-enabled here; blink and colour effects are not
			// reverted by this method.
			if (buffState.IsDisableRenderer)
			{
				Owner.EnableRenderer();
			}
		}

		private void ReleaseStateNoWeapon(BuffState buffState)
		{
			LogInfo("무기없음 상태를 삭제합니다. {0}", LogString.ToLogString(buffState.Name));

			// If another remaining state still has a no-weapon type, the first one found is
			// applied in place of a reset, so the weapon stays hidden.
			for (int i = 0; i < States.Count; i++)
			{
				if (buffState.Name == States[i].Name)
					continue;

				if (States[i].NoWeaponType == NoWeaponTypes.HaveWeapon)
					continue;

				States[i].ApplyNoWeaponType(Owner.characterRenderer);
				return;
			}

			buffState.ReleaseNoWeaponType(Owner.characterRenderer);
		}

		#endregion

		#region Immune Buffs

		/// <summary>
		/// 버프에게 면역을 갖고있는지 체크
		/// </summary>
		public bool IsImmuneBuff(BuffNames buffName)
		{
			if (IsImmuneBuff(BitConvert.Enum32ToInt(buffName)))
			{
				LogWarning("{0} is immune to Buff: {1}", LogString.ToLogString(Owner.Name),
					LogString.ToLogString(buffName));
				return true;
			}

			return false;
		}

		public bool IsImmuneBuff(int buffTID)
		{
			// Immunity comes from the explicit list, or from the owner's own states: for example,
			// a crowd-control buff is refused while any active state has crowdControl false.
			if (ImmuneBuffs.Contains(buffTID))
			{
				return true;
			}

			// 캐릭터 상태에 의한 면역 처리
			BuffData buffData = JsonDataManager.FindBuffDataClone(buffTID);
			if (buffData != null)
			{
				if (buffData.IsStatusEffect)
				{
					if (Owner.IsBlockedState(BuffState.StateEffect))
					{
						return true;
					}
				}

				if (buffData.IsCrowdControl)
				{
					if (Owner.IsBlockedState(BuffState.CrowdControl))
					{
						return true;
					}
				}
			}

			return false;
		}

		public void AddImmuneBuffs(BuffNames[] immuneBuffs)
		{
			for (int i = 0; i < immuneBuffs.Length; i++)
			{
				AddImmuneBuff(immuneBuffs[i]);
			}
		}

		private void AddImmuneBuff(BuffNames immuneBuff)
		{
			if (immuneBuff == BuffNames.None)
			{
				return;
			}

			int buffTID = BitConvert.Enum32ToInt(immuneBuff);
			ImmuneBuffs.Add(buffTID);
		}

		public void RemoveImmuneBuffs(BuffNames[] immunes)
		{
			if (immunes == null)
			{
				return;
			}

			for (int i = 0; i < immunes.Length; i++)
			{
				// None entries mark the end of the array for this loop.
				if (immunes[i] == BuffNames.None)
				{
					return;
				}

				int buffTID = BitConvert.Enum32ToInt(immunes[i]);
				if (ImmuneBuffs.Contains(buffTID))
				{
					ImmuneBuffs.Remove(buffTID);
				}
			}
		}

		#endregion

		#region FloatyText

		public void SpawnImmuneFloatyText()
		{
			// Boss characters show no immune text.
			if (Owner is BossCharacter)
			{
				return;
			}

			// $버프 저항
			Owner.SpawnFloatyImmuneText(StringGetter.GetStateName(StateNames.Unstoppable));
		}

		#endregion

		#region Spawn

		/// <summary>
		/// 버프 Entity Spawn
		/// </summary>
		private void SpawnBuffEntity(int buffTID, int grade, int level, Character caster)
		{
			// The entity is spawned under this transform and configured before Activated. It joins
			// Entities only when spawning succeeds; Add still goes on to add state and stack
			// either way.
			BuffEntity buffEntity = ResourceManager.SpawnBuffEntity(transform);
			if (buffEntity != null)
			{
				buffEntity.FindOwnerInParent();

				buffEntity.SetData(buffTID);
				buffEntity.SetGrade(grade);
				buffEntity.SetLevel(level);

				buffEntity.Activated(caster);

				Entities.Add(buffEntity);
			}
		}

		/// <summary>
		/// 완드/코어 FX 생성
		/// </summary>
		private void SpawnVFX(CharacterFXTypes VFXType)
		{
			if (VFXType == CharacterFXTypes.None)
			{
				return;
			}

			if (Owner == null)
			{
				return;
			}

			if (Owner.FXController == null)
			{
				return;
			}

			Owner.FXController.SpawnWeaponCoreFX(VFXType);
		}

		/// <summary>
		/// 버프 상태정보 플로티 텍스트
		/// </summary>
		private void SpawnBuffStateFloatyText(BuffNames buffName)
		{
			if (Owner != null)
			{
				// The localisation key is the enum member name with a State_Name_ prefix.
				var key = string.Format("State_Name_{0}", buffName.ToString());
				Owner.SpawnFloatyStateTextWithKey(key);
			}
		}

		#endregion

		/// <summary>
		/// 버프 엔티티 초기화
		/// </summary>
		public void Initialize()
		{
			for (int i = 0; i < Entities.Count; i++)
			{
				Entities[i].InitializeAttackEntity();
			}
		}

		/// <summary>
		/// 캐릭터에 활성화된 상태이상 버프 개수
		/// </summary>
		public int GetStateEffectBuffCount()
		{
			int count = 0;

			for (int i = 0; i < Entities.Count; i++)
			{
				// Counts entities, not distinct TIDs, so duplicate entries each count.
				if (Entities[i].CheckStateEffect())
				{
					count += 1;
				}
			}

			return count;
		}

		#region Debug

		private void LogInfo(string format, params object[] args)
		{
			// Routes all messages through the Buff log category.
			AssetManager.LogInfo(LogInfoTypes.Buff, format, args);
		}

		private void LogWarning(string format, params object[] args)
		{
			AssetManager.LogWarning(LogInfoTypes.Buff, format, args);
		}

		#endregion
	}
}
