using System;
using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// Holds one buff's per-action permissions as serialized bools, packed into the _State bitmask
	/// by UpdateState; a cleared bit means the action is blocked while the buff is active.
	/// </summary>
	[Serializable]
	public class BuffState
	{
		public BuffNames Name;
		public string BuffNameString;
		public int TID;

		public NoWeaponTypes NoWeaponType;

		public BuffAnimation[] Animations;

		public bool IsDisableRenderer = false;

		public bool IsBlinkRenderer = false;

		public ColorNames ColorName = ColorNames.None;
		public string ColorNameString;

		/// <summary>
		/// Every permission defaults to true, so a buff only blocks the actions whose box is
		/// unchecked.
		/// </summary>
		[SerializeField] private bool move = true;
		[SerializeField] private bool jump = true;
		[SerializeField] private bool normalAttack = true;
		[SerializeField] private bool chargeAttack = true;
		[SerializeField] private bool skill = true;
		[SerializeField] private bool subWeapon = true;
		[SerializeField] private bool dash = true;
		[SerializeField] private bool dashAttack = true;
		[SerializeField] private bool face = true;

		[SerializeField] private bool damageable = true;
		[SerializeField] private bool damagableProjectile = true;
		[SerializeField] private bool damageAnimation = true;

		[SerializeField] private bool forceVelocityOwner = true;
		[SerializeField] private bool forceVelocityDamage = true;
		[SerializeField] private bool forceJumpAttack = true;
		[SerializeField] private bool parrying = true;

		[SerializeField] private bool stateEffect = true;
		[SerializeField] private bool crowdControl = true;

		/// <summary>
		/// Stays 0 until UpdateState runs, and with 0 HasFlag reports every action as blocked.
		/// </summary>
		public int _State;

		public static int None => 0;

		/// <summary> 캐릭터의 이동 가능 여부. (컨트롤러에서 체크) </summary>
		public static int Move => 1 << 0;
		/// <summary> 캐릭터의 점프 가능 여부. (컨트롤러에서 체크) </summary>
		public static int Jump => 1 << 1;
		/// <summary> 캐릭터의 기본공격 가능 여부. (어택시스템에서 체크) </summary>
		public static int NormalAttack => 1 << 2;
		/// <summary> 캐릭터의 차지공격 가능 여부. (어택시스템에서 체크) </summary>
		public static int ChargeAttack => 1 << 3;
		/// <summary> 캐릭터의 스킬공격 가능 여부. (어택시스템에서 체크) </summary>
		public static int Skill => 1 << 4;
		/// <summary> 캐릭터의 서브무기 사용가능 여부. (어택시스템에서 체크) </summary>
		public static int SubWeapon => 1 << 5;
		/// <summary> 캐릭터의 대시 가능 여부. (어택시스템에서 체크) </summary>
		public static int Dash => 1 << 6;
		/// <summary> 캐릭터의 대시공격 가능 여부. (어택시스템에서 체크) </summary>
		public static int DashAttack => 1 << 7;
		/// <summary> 캐릭터의 방향전환 가능 여부. (컨트롤러에서 체크) </summary>
		public static int Face => 1 << 8;
		/// <summary> 캐릭터의 피격 가능 여부. </summary>
		public static int Damagable => 1 << 9;
		/// <summary> 캐릭터의 투사체 피해 가능 여부. </summary>
		public static int DamagableProjectile => 1 << 10;
		/// <summary> 캐릭터의 피격 애니메이션 재생 여부. </summary>
		public static int DamageAnimation => 1 << 11;
		/// <summary> 캐릭터의 강제이동 시 사용하는 '내 공격'의 강제이동 적용 여부. </summary>
		public static int ForceVelocityOwner => 1 << 12;
		/// <summary> 캐릭터의 강제이동 시 사용하는 '적 공격'의 강제이동 적용 여부. </summary>
		public static int ForceVelocityDamage => 1 << 13;
		/// <summary> 캐릭터의 강제이동 '공중공격' 적용 여부. </summary>
		public static int ForceJumpAttack => 1 << 14;
		/// <summary> 캐릭터의 피해 반사 가능 상태 (패링) 여부. </summary>
		public static int Parrying => 1 << 15;

		/// <summary> 상태이상적용 </summary>
		public static int StateEffect => 1 << 16;
		/// <summary> 군중제어적용 </summary>
		public static int CrowdControl => 1 << 17;


		private int ConvertToInt(bool value)
		{
			if (value) { return 1; }
			return 0;
		}

		/// <summary>
		/// Returns true only if every bit of stateFlag that is set is also set in _State, so
		/// passing None (0) always returns false.
		/// </summary>
		public bool HasFlag(int stateFlag)
		{
			return (this._State & stateFlag) > 0;
		}

		public void UpdateState()
		{
			// Each shift must match the bit of the matching static flag above; reordering either
			// side silently remaps permissions. Example: move and face true, all others false
			// gives 1 + 256 = 257.
			this._State =
				(ConvertToInt(this.move)) +
				(ConvertToInt(this.jump) << 1) +
				(ConvertToInt(this.normalAttack) << 2) +
				(ConvertToInt(this.chargeAttack) << 3) +
				(ConvertToInt(this.skill) << 4) +
				(ConvertToInt(this.subWeapon) << 5) +
				(ConvertToInt(this.dash) << 6) +
				(ConvertToInt(this.dashAttack) << 7) +
				(ConvertToInt(this.face) << 8) +
				(ConvertToInt(this.damageable) << 9) +
				(ConvertToInt(this.damagableProjectile) << 10) +
				(ConvertToInt(this.damageAnimation) << 11) +
				(ConvertToInt(this.forceVelocityOwner) << 12) +
				(ConvertToInt(this.forceVelocityDamage) << 13) +
				(ConvertToInt(this.forceJumpAttack) << 14) +
				(ConvertToInt(this.parrying) << 15) +
				(ConvertToInt(this.stateEffect) << 16) +
				(ConvertToInt(this.crowdControl) << 17);
		}

		/// <summary>
		/// Returns a copy that shares the Animations array and leaves _State at 0 and
		/// ColorNameString unset, so callers must run UpdateState before HasFlag is meaningful.
		/// </summary>
		public BuffState Clone()
		{
			BuffState buffState = new BuffState
			{
				BuffNameString = BuffNameString,
				Name = Name,
				TID = TID,
				NoWeaponType = NoWeaponType,
				Animations = Animations,
				IsDisableRenderer = IsDisableRenderer,
				IsBlinkRenderer = IsBlinkRenderer,
				ColorName = ColorName,
				move = move,
				jump = jump,
				normalAttack = normalAttack,
				chargeAttack = chargeAttack,
				skill = skill,
				subWeapon = subWeapon,
				dash = dash,
				dashAttack = dashAttack,
				face = face,
				damageable = damageable,
				damagableProjectile = damagableProjectile,
				damageAnimation = damageAnimation,
				forceVelocityOwner = forceVelocityOwner,
				forceVelocityDamage = forceVelocityDamage,
				forceJumpAttack = forceJumpAttack,
				parrying = parrying,
				stateEffect = stateEffect,
				crowdControl = crowdControl,
			};
			return buffState;
		}

		/// <summary>
		/// All permissions are true here, so once UpdateState has run, this state blocks nothing.
		/// </summary>
		public static BuffState CreateDefault()
		{
			BuffState buffState = new BuffState
			{
				move = true,
				jump = true,
				normalAttack = true,
				chargeAttack = true,
				skill = true,
				subWeapon = true,
				dash = true,
				dashAttack = true,
				face = true,
				damageable = true,
				damagableProjectile = true,
				damageAnimation = true,
				forceVelocityOwner = true,
				forceVelocityDamage = true,
				forceJumpAttack = true,
				parrying = true,
				stateEffect = true,
				crowdControl = true,
			};
			return buffState;
		}

		/// <summary>
		/// Enum.Parse throws if BuffNameString is not an exact BuffNames member name; an empty or
		/// null string resets Name to None and TID to 0 instead.
		/// </summary>
		public void RefreshBuffName()
		{
			if (string.IsNullOrEmpty(this.BuffNameString)) {
				Name = BuffNames.None;
				TID = 0;
				return;
			}

			Name = (BuffNames)Enum.Parse(typeof(BuffNames), BuffNameString);
			TID = BitConvert.Enum32ToInt(Name);
		}

		#region Animation

		public bool HasAnimation()
		{
			if (Animations == null)
			{
				return false;
			}
			if (Animations.Length == 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 애니메이션 파라미터에 대한 버프 스테이트가 있는지 체크
		/// </summary>
		public bool HasAnimationParameter(string animationParameter)
		{
			if (Animations != null)
			{
				for (int i = 0; i < Animations.Length; i++)
				{
					if (Animations[i].ParameterName == animationParameter)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Each entry with an AnimationName clears the current playback and resets animator
		/// parameters before playing, so a later entry wipes the parameters set by an earlier one.
		/// </summary>
		public void ApplyAnimation(CharacterAnimator characterAnimator)
		{
			if (characterAnimator == null)
			{
				return;
			}

			if (Animations == null)
			{
				return;
			}

			for (int i = 0; i < Animations.Length; i++)
			{
				if (string.IsNullOrEmpty(Animations[i].AnimationName) == false)
				{
					characterAnimator.ClearPlayingAnimation();
					characterAnimator.ResetAnimatorParameters();
					characterAnimator.PlayAnimation(Animations[i].AnimationName);
				}

				// Parameters are pushed only when they differ from their default, and speed only
				// when it is not about 1, so release can undo the same entries by the same tests.
				if (Animations[i].ParameterValue != Animations[i].ParameterDefaultValue)
				{
					//	Animator 파라미터 업데이트는 우선순위가 존재한다. 해당 유저 스테이트가 가장 높은 우선순위를 갖는다.
					characterAnimator.UpdateAnimatorParameterWithPriority(Animations[i].ParameterName, Animations[i].ParameterValue);
				}

				if (!Mathf.Approximately(1f, Animations[i].Speed))
				{
					characterAnimator.UpdateAnimatorSpeed(Animations[i].Speed);
				}
			}
		}

		/// <summary>
		/// Restores defaults without any priority call, so another active state that uses the same
		/// parameter has to be reapplied afterwards; BuffSystem.ReleaseStateAnimation does this.
		/// </summary>
		public void ReleaseAnimation(CharacterAnimator characterAnimator)
		{
			if (characterAnimator == null)
			{
				return;
			}

			if (Animations == null)
			{
				return;
			}

			for (int i = 0; i < Animations.Length; i++)
			{
				if (Animations[i].ParameterValue != Animations[i].ParameterDefaultValue)
				{
					characterAnimator.UpdateAnimatorParameter(
						Animations[i].ParameterName,
						Animations[i].ParameterDefaultValue);
				}

				if (!Mathf.Approximately(1f, Animations[i].Speed))
				{
					characterAnimator.ResetAnimatorSpeed();
				}
			}
		}

		#endregion

		/// <summary>
		/// Passes the enum's integer value through unchanged; the renderer must not be null here.
		/// </summary>
		public void ApplyNoWeaponType(CharacterRenderer characterRenderer)
		{
			var index = BitConvert.Enum32ToInt(NoWeaponType);
			characterRenderer.SetNoWeapon(index);
		}

		public void ReleaseNoWeaponType(CharacterRenderer characterRenderer)
		{
			characterRenderer.ResetNoWeapon(BitConvert.Enum32ToInt(NoWeaponType));
		}
	}
}
