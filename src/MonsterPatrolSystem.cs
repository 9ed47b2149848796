/*
 * Moves a monster between random patrol targets. A SetPatrolPosition method picks TargetPosition,
 * and each DoPatrol call turns it into a directional command until the monster arrives, is blocked
 * or runs out of ground. Every stop goes through ResetValues, which clears the target and restarts
 * a cooldown during which TryPatrol reports false. Ground or air mode comes from the owner's
 * character data.
 */
using System.Collections;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
  public class MonsterPatrolSystem : XBehaviour
  {
    public MonsterCharacter Owner;

    /// <summary>
    /// Written into the owner's physics MoveSpeedMultiplier on every DoPatrol call.
    /// </summary>
    public float PatrolSpeedMultiplier = 1f;
    public float PatrolCooldown = 5f;
    public float PatrolMinDistance = 3f;
    public float PatrolMaxDistance = 3f;
    public float PatrolAreaX = 3f;
    public float PatrolAreaY = 3f;

    public Vector3 TargetPosition;
    public bool IsCooldownPatrol;

    protected bool m_isFlyMonster;
    protected float m_distance;
    protected float m_distanceY;
    protected bool m_facingRight;
    protected CommandInfo m_currentCommand = new CommandInfo();
    /// <summary>
    /// Handle for the running cooldown; it must be null for StartCooldown to start a new one.
    /// </summary>
    protected Coroutine m_coroutineCooldownTime;

    private const float PATROL_MIN_DISTANCE = 3f;
    private const float PATROL_MAX_DISTANCE = 3f;

    public float OwnerHeight
    {
      get
      {
        return Owner.boxCollider2D.size.y;
      }
    }

    public float CheckHeight
    {
      get
      {
        return 1f;
      }
    }

    protected override void OnInit()
    {
      base.OnInit();

      if (Owner == null)
      {
        Owner = this.FindFirstParentCompnent<MonsterCharacter>();
      }

      // Distances left at 0 fall back to the constant 3, so a patrol distance does not collapse to
      // zero.
      if (Mathf.Approximately(0f, PatrolMinDistance))
      {
        PatrolMinDistance = PATROL_MIN_DISTANCE;
      }

      if (Mathf.Approximately(0f, PatrolMaxDistance))
      {
        PatrolMaxDistance = PATROL_MAX_DISTANCE;
      }
    }

    public void ResetValues()
    {
      m_currentCommand.Reset();
      TargetPosition = Vector3.zero;

      // Stopping comes first, because StartCooldown refuses to start while a handle is still held
      // and logs an error instead.
      StopCooldown();
      StartCooldown();
    }

    public void Initialize()
    {
      // Unlike ResetValues, this clears the cooldown without starting another, so the monster may
      // patrol at once.
      if (m_coroutineCooldownTime != null)
      {
        StopCoroutine(m_coroutineCooldownTime);
        m_coroutineCooldownTime = null;
      }
      IsCooldownPatrol = false;
    }

    public void SetIsFlying(bool isFlying)
    {
      m_isFlyMonster = isFlying;
    }

    public void SetPatrolPositionInGround()
    {
      // Probes straight down for ground within the collider height plus 1 using layer mask 256;
      // with no hit, TargetPosition keeps its previous value.
      RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, OwnerHeight + CheckHeight, 256);
      if (hit.collider != null)
      {
        Vector2 linePoint = Vector2.zero;
        Vector2 direction = Vector2.zero;

        // Picks a random distance and side, then clamps the point to that ground collider's edge.
        // For example, at x 10 with a distance of 3 facing right, ground ending at 12 gives (12,
        // y), and ground ending at 20 gives (13, y).
        float randomDistance = UnityEngine.Random.Range(PatrolMinDistance, PatrolMaxDistance);
        bool facingRight = UnityEngine.Random.value > 0.5f;
        if (facingRight)
        {
          float max = hit.collider.bounds.max.x;
          if (transform.position.x + randomDistance < max)
          {
            max = transform.position.x + randomDistance;
          }
          linePoint = new Vector3(max, transform.position.y);
          direction = Vector2.right;
        }
        else
        {
          float min = hit.collider.bounds.min.x;
          if (transform.position.x - randomDistance > min)
          {
            min = transform.position.x - randomDistance;
          }

          linePoint = new Vector3(min, transform.position.y);
          direction = Vector2.left;
        }

        // A collider in that direction within the distance puts the target at the hit point,
        // pulled back by half the owner's width toward the owner.
        RaycastHit2D raycastHit2D = Physics2D.Raycast(transform.position, direction, randomDistance, 256);
        if (raycastHit2D.collider == null)
        {
          TargetPosition = linePoint;
        }
        else
        {
          if (facingRight)
          {
            TargetPosition = raycastHit2D.point - new Vector2(Owner.boxCollider2D.size.x * 0.5f, 0f);
          }
          else
          {
            TargetPosition = raycastHit2D.point + new Vector2(Owner.boxCollider2D.size.x * 0.5f, 0f);
          }
        }
      }
    }

    public void SetPatrolPositionInAir()
    {
      Vector3 v = Vector3.zero;
      // Picks a point inside a PatrolAreaX by PatrolAreaY box centred on this object; areas of 3
      // give offsets from -1.5 to 1.5 on each axis.
      v.x = transform.position.x + UnityEngine.Random.Range(-PatrolAreaX * 0.5f, PatrolAreaX * 0.5f);
      v.y = transform.position.y + UnityEngine.Random.Range(-PatrolAreaY * 0.5f, PatrolAreaY * 0.5f);

      Vector2 direction = v - transform.position;
      float distance = Vector3.Distance(v, transform.position);
      RaycastHit2D hitResult = Physics2D.Raycast(transform.position, direction, distance, 256);
      if (hitResult.collider != null)
      {
        // On a hit, half the collider size is subtracted on both axes, whatever direction the ray
        // took.
        v = hitResult.point - Owner.boxCollider2D.size * 0.5f;
      }

      // The target's height is capped at the game constant DEFAULT_POSITION_MAX_Y.
      float maxPositionY = JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_POSITION_MAX_Y);
      if (v.y > maxPositionY)
      {
        v.y = maxPositionY;
      }

      TargetPosition = v;
    }

    public bool IsVaildTargetPosition()
    {
      // ResetValues sets TargetPosition to zero, which this reports as invalid.
      if (VectorEx.IsZero(TargetPosition))
      {
        return false;
      }
      return true;
    }

    public bool TryPatrol()
    {
      if (IsCooldownPatrol)
      {
        return false;
      }
      return true;
    }

    public void DoPatrol()
    {
      // The command is rebuilt on every call. When a stop check fires, ResetValues clears it
      // again, so the command submitted carries no direction.
      m_currentCommand.Reset();

      if (!Owner.DataCharacter.IsFlying)
      {
        PatrolInGround();
      }
      else
      {
        PatrolInAir();
      }

      Owner.commandSystem.AddCurrentCommandInfo(m_currentCommand);
      Owner.commandSystem.ExecuteCommand();

      Owner.physicsController.MoveSpeedMultiplier = PatrolSpeedMultiplier;
    }

    private void PatrolInGround()
    {
      m_distance = Vector2.Distance(TargetPosition, Owner.transform.position);
      m_facingRight = TargetPosition.x > Owner.transform.position.x;
      // Arriving within 1 unit ends the patrol. So do a vertical gap over 2, a wall on the heading
      // side, or, when front-ground checks are on, no ground ahead.
      if (m_distance < 1f)
      {
        ResetValues();
        return;
      }

      if (VectorEx.GetDistance(TargetPosition.y, Owner.transform.position.y) > 2f)
      {
        ResetValues();
        return;
      }

      if (m_facingRight && Owner.collisionController.IsRightCollision)
      {
        ResetValues();
        return;
      }

      if (!m_facingRight && Owner.collisionController.IsLeftCollision)
      {
        ResetValues();
        return;
      }

      if (Owner.collisionController.UseCheckFrontGround)
      {
        if (m_facingRight && !Owner.collisionController.IsFrontRightGround)
        {
          ResetValues();
          return;
        }

        if (!m_facingRight && !Owner.collisionController.IsFrontLeftGround)
        {
          ResetValues();
          return;
        }

        // Ground patrol sets only horizontal input, always at full magnitude: 1 or -1.
        m_currentCommand.directionalX = m_facingRight ? 1 : -1;
      }
      else
      {
        m_currentCommand.directionalX = m_facingRight ? 1 : -1;
      }
    }

    private void PatrolInAir()
    {
      m_distance = Vector2.Distance(TargetPosition, Owner.transform.position);
      m_facingRight = TargetPosition.x > Owner.transform.position.x;
      if (m_distance < 1f)
      {
        ResetValues();
        return;
      }

      if (m_facingRight && Owner.collisionController.IsRightCollision)
      {
        ResetValues();
        return;
      }

      if (!m_facingRight && Owner.collisionController.IsLeftCollision)
      {
        ResetValues();
        return;
      }

      // An air patrol also ends when the owner touches the ground or a ceiling.
      if (Owner.collisionController.IsGrounded)
      {
        ResetValues();
        return;
      }

      if (Owner.collisionController.IsCelling)
      {
        ResetValues();
        return;
      }

      Vector3 directional3 = TargetPosition - Owner.transform.position;
      directional3.Normalize();

      // Components under 0.1 are zeroed; for example, a normalized (0.995, 0.0998) is sent as
      // (0.995, 0), a purely horizontal move.
      if (Mathf.Abs(directional3.x) < 0.1f)
      {
        directional3.x = 0f;
      }

      if (Mathf.Abs(directional3.y) < 0.1f)
      {
        directional3.y = 0f;
      }

      m_currentCommand.directionalX = directional3.x;
      m_currentCommand.directionalY = directional3.y;
    }

    private void StartCooldown()
    {
      if (m_coroutineCooldownTime == null)
      {
        m_coroutineCooldownTime = StartCoroutine(ProcessCooldownTime());
      }
      else
      {
        Log.Error("Failed to start cooldown in monster patrol system. {0}", this.GetHierarchyPath());
      }
    }

    private void StopCooldown()
    {
      if (m_coroutineCooldownTime != null)
      {
        StopCoroutine(m_coroutineCooldownTime);
        m_coroutineCooldownTime = null;
      }
    }

    private IEnumerator ProcessCooldownTime()
    {
      IsCooldownPatrol = true;
      // The handle is cleared only after the full wait, so a StartCooldown call during the wait
      // logs an error unless StopCooldown runs first.
      yield return new WaitForSeconds(PatrolCooldown);
      IsCooldownPatrol = false;
      m_coroutineCooldownTime = null;
    }
  }
}
