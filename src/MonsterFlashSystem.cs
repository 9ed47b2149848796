/*
 * Teleports a monster to a position from the position group selected by the current flash order,
 * after that step's delay. A cooldown flag blocks further flashes while it is set. PositionGroups
 * and FlashInfos are indexed in parallel by FlashOrder.current, so the order setters choose which
 * pair is used. TryFlash gates StartFlash, and StartFlashCooldown is started separately.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix
{
  public class MonsterFlashSystem : XBehaviour
  {
    public MonsterCharacter Owner;
    public PositionGroup[] PositionGroups;
    public XFlashByPattern[] FlashInfos;
    public Order FlashOrder;
    private bool m_isCooldownFlash;

    public PositionGroup CurrentPositionGroup
    {
      get
      {
        // Returns null when the array is missing or too short for the current index.
        if (PositionGroups != null && PositionGroups.Length > FlashOrder.current)
        {
          return PositionGroups[FlashOrder.current];
        }
        return null;
      }
    }

    public XFlashByPattern CurrentFlashInfo
    {
      get
      {
        if (FlashInfos != null && FlashInfos.Length > FlashOrder.current)
        {
          return FlashInfos[FlashOrder.current];
        }
        return null;
      }
    }

    private Vector3 GetTargetPosition()
    {
      if (CurrentPositionGroup != null)
      {
        // A single entry is used as it is; with several, the group is shuffled and one is picked.
        // Local positions are offsets from this object; for example, an offset of (2, 0) from (5,
        // 1) gives (7, 1).
        if (CurrentPositionGroup.Length == 1)
        {
          if (CurrentPositionGroup.UseLocalPosition)
          {
            return transform.position + CurrentPositionGroup.FindLocalPositionAt(0);
          }
          else
          {
            return CurrentPositionGroup.FindWorldPositionAt(0);
          }
        }
        else if (CurrentPositionGroup.Length > 1)
        {
          CurrentPositionGroup.Shuffle();
          if (CurrentPositionGroup.UseLocalPosition)
          {
            return transform.position + CurrentPositionGroup.PickPosition();
          }
          else
          {
            return CurrentPositionGroup.PickPosition();
          }
        }
      }
      // Without a position group the owner flashes to this object's own position.
      return transform.position;
    }

    public bool TryFlash()
    {
      if (CurrentPositionGroup == null || CurrentPositionGroup.Length <= 0)
      {
        return false;
      }
      return !m_isCooldownFlash;
    }

    public void StartFlash()
    {
      // The destination is fixed here, before the delay, so movement during the delay does not
      // change where the owner lands.
      Vector3 targetPosition = GetTargetPosition();
      StartCoroutine(ProcessFlash(targetPosition));
    }

    private IEnumerator ProcessFlash(Vector3 targetPosition)
    {
      // With a zero delay the coroutine moves the owner at once, inside StartCoroutine, without
      // yielding.
      if (!Mathf.Approximately(0f, CurrentFlashInfo.DelayTime))
      {
        yield return new WaitForSeconds(CurrentFlashInfo.DelayTime);
      }

      Owner.position = targetPosition;
    }

    public void StartFlashCooldown()
    {
      // A zero cooldown never sets the flag, so TryFlash stays open.
      if (!Mathf.Approximately(0f, CurrentFlashInfo.CooldownTime))
      {
        StartCoroutine(ProcessFlashCooldown());
      }
    }

    private IEnumerator ProcessFlashCooldown()
    {
      m_isCooldownFlash = true;
      // The wait length is taken from the flash info current when the coroutine starts; later
      // order changes do not shorten or lengthen it.
      yield return new WaitForSeconds(CurrentFlashInfo.CooldownTime);
      m_isCooldownFlash = false;
    }

    public void SetFirstOrder()
    {
      FlashOrder.First();
    }

    public void SetLastOrder()
    {
      FlashOrder.Last();
    }

    public void SetCurrentOrder(int order)
    {
      FlashOrder.Set(order);
    }

    public void SetMaxOrder(int order)
    {
      FlashOrder.SetMax(order);
    }
  }
}
