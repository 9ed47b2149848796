/*
 * Decides whether a monster's attack area reaches its owner's current target. Area data is loaded
 * by hitmark name, and the target vital's collider is then tested against a circle or box at this
 * object's position. A separate check tests whether the target lies within an angle of the owner's
 * facing direction. GetDistance reports the area's reach as the box width or the circle radius.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
  public class MonsterAttackableArea : XBehaviour
  {
    public HitmarkNames HitmarkName;
    public string HitmarkNameString;
    public Character Owner;
    public AttackEntity Parent;
    public AttackableAreaData Data;
    public float AngleToTarget;

    public bool LoadAttackableAreaData()
    {
      if (HitmarkName != HitmarkNames.None)
      {
        Data = JsonDataManager.FindAttackableAreaDataClone(HitmarkName);
        // Returns false when no hitmark is set or the lookup finds nothing; CheckTargetInArea then
        // returns false while Data is null.
        return Data != null;
      }

      return false;
    }

    public bool CheckTargetInArea()
    {
      if (Owner == null)
      {
        return false;
      }

      if (Owner.TargetVital == null)
      {
        return false;
      }

      // An area type other than Circle or Box falls through to false.
      if (Data != null)
      {
        if (Data.AreaType == HitmarkAreaTypes.Circle)
        {
          return FindInArea(Data.Radius);
        }
        else if (Data.AreaType == HitmarkAreaTypes.Box)
        {
          return FindInArea(new Vector2(Data.BoxWidth, Data.BoxHeight));
        }
      }

      return false;
    }

    public bool FindInArea(Vector2 boxSize)
    {
      return Owner.TargetVital.CheckColliderInArea(position, boxSize);
    }

    public bool FindInArea(float radius)
    {
      return Owner.TargetVital.CheckColliderInArea(transform.position, radius);
    }

    public float GetDistance()
    {
      if (Data.AreaType == HitmarkAreaTypes.Box)
      {
        return Data.BoxWidth;
      }
      else if (Data.AreaType == HitmarkAreaTypes.Circle)
      {
        return Data.Radius;
      }

      return 0f;
    }

    public bool CheckAttackableAngle()
    {
      if (!Data.UseAngle)
      {
        return true;
      }

      // An angle of zero is treated as unrestricted, the same as having UseAngle off.
      if (Mathf.Approximately(0f, Data.Angle))
      {
        return true;
      }

      if (Owner == null)
      {
        return false;
      }

      if (Owner.TargetVital == null)
      {
        return false;
      }

      // AngleToTarget is public and keeps the value adjusted for facing, so callers can read it
      // after this check.
      AngleToTarget = AngleEx.ToAngle(transform.position, Owner.TargetVital.transform.position);
      if (Owner.FacingRight)
      {
        if (Mathf.Abs(AngleToTarget) < Data.Angle)
        {
          return true;
        }
      }
      else if (AngleToTarget < 0f)
      {
        // When facing left, the angle is measured from 180 degrees. For example, -170 becomes 170
        // - 180 = -10 here, and 170 becomes 180 - 170 = 10 in the next branch, so both are
        // compared as 10 against Data.Angle.
        AngleToTarget = Mathf.Abs(AngleToTarget) - 180f;
        if (Mathf.Abs(AngleToTarget) < Data.Angle)
        {
          return true;
        }
      }
      else
      {
        AngleToTarget = 180f - AngleToTarget;
        if (Mathf.Abs(AngleToTarget) < Data.Angle)
        {
          return true;
        }
      }

      return false;
    }
  }
}
