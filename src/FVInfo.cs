using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// One forced movement (force velocity) about to be applied: the force velocity row, who causes
	/// it (owner, and the projectile that hit, if any), who it acts on relative to (target), the
	/// horizontal direction it pushes in and the buff that goes with it. TID is 0 when the row was
	/// not found, and such an info is refused by Character.SetForceVelocity.
	/// </summary>
	public class FVInfo
	{
		public int TID;
		public FVNames Name;
		public ForceVelocityData Data;

		public Character Owner;
		public Character Target;
		public Projectile Projectile;

		/// <summary>
		/// The direction given with SetDirection, used by FVDirections.ToDirection.
		/// </summary>
		public Vector2 Direction;
		public bool HasDirection;

		/// <summary>
		/// The extra buff given with SetFVBuff (None when there is none).
		/// </summary>
		public BuffNames Buff;

		/// <summary>
		/// True when the force pushes to the right (positive x). Worked out in SetUp from the row's
		/// Direction; Character turns the moved character this way when the row asks for it.
		/// </summary>
		public bool FacingRight;

		/// <summary>
		/// The row's ForceVelocity with its x sign turned to FacingRight; zero without a row.
		/// </summary>
		public Vector3 Velocity
		{
			get
			{
				if (Data == null)
				{
					return Vector3.zero;
				}
				return VectorEx.ApplyFacingRight(Data.ForceVelocity, FacingRight);
			}
		}

		public void SetUp(FVNames fvName, Character owner, Character target, Projectile projectile = null)
		{
			SetUp(BitConvert.Enum32ToInt(fvName), owner, target, projectile);
		}

		public void SetUp(int fvTID, Character owner, Character target, Projectile projectile = null)
		{
			Owner = owner;
			Target = target;
			Projectile = projectile;

			Data = (fvTID != 0) ? JsonDataManager.FindForceVelocityDataClone(fvTID) : null;
			if (Data != null)
			{
				TID = Data.TID;
				Name = Data.Name;
			}
			else
			{
				TID = 0;
				Name = FVNames.None;
			}

			FacingRight = FindFacingRight();
		}

		public void SetFVBuff(BuffNames buffName)
		{
			Buff = buffName;
		}

		public void SetDirection(Vector2 direction)
		{
			Direction = direction;
			HasDirection = true;

			if (Data != null)
			{
				FacingRight = FindFacingRight();
			}
		}

		/// <summary>
		/// Face, DirectionalX and the rest follow the owner's facing; ToAttacker pushes away from
		/// the attacker (the projectile when one hit, else the owner); ToTarget goes from the owner
		/// toward the target; ToDirection follows the x of the direction given with SetDirection.
		/// </summary>
		private bool FindFacingRight()
		{
			bool ownerFacingRight = (Owner != null) ? Owner.FacingRight : true;
			if (Data == null)
			{
				return ownerFacingRight;
			}

			switch (Data.Direction)
			{
				case FVDirections.ToAttacker:
					if (Target != null)
					{
						float attackerX;
						if (Projectile != null)
						{
							attackerX = Projectile.transform.position.x;
						}
						else if (Owner != null)
						{
							attackerX = Owner.transform.position.x;
						}
						else
						{
							return ownerFacingRight;
						}

						float targetX = Target.transform.position.x;
						if (Mathf.Approximately(targetX, attackerX))
						{
							return ownerFacingRight;
						}
						return targetX > attackerX;
					}
					return ownerFacingRight;

				case FVDirections.ToTarget:
					if (Owner != null && Target != null && Owner != Target)
					{
						float ownerX = Owner.transform.position.x;
						float targetX = Target.transform.position.x;
						if (Mathf.Approximately(targetX, ownerX))
						{
							return ownerFacingRight;
						}
						return targetX > ownerX;
					}
					return ownerFacingRight;

				case FVDirections.ToDirection:
					if (HasDirection && !Mathf.Approximately(0.0f, Direction.x))
					{
						return Direction.x > 0.0f;
					}
					return ownerFacingRight;

				default:
					return ownerFacingRight;
			}
		}
	}
}
