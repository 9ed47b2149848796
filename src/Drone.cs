/*
 * Makes a drone character follow an owner. Setting the owner points the physics controller at the
 * owner's DronePoint, and each physics step flips the drone to face the owner horizontally.
 */
using UnityEngine;

namespace ObmeRix
{
  public class Drone : Character
  {
    public Character Owner;

    public override CharacterTypes Type
    {
      get
      {
        return CharacterTypes.Drone;
      }
    }

    protected void FixedUpdate()
    {
      if (Owner != null)
      {
        ForceSetFlip(Owner.position.x > position.x);
      }
    }

    public override void SetPlayerAsOwner()
    {
      SetOwner(CharacterManager.playerCharacter);
      // SetOwner has to run first, because Owner stays null until it does and this line
      // dereferences it.
      Owner.droneSystem.CallMyDrone(this);
    }

    public override void SetOwner(Character owner)
    {
      Owner = owner;
      SetTargetToFollow(Owner.DronePoint);
    }

    private void SetTargetToFollow(Transform following)
    {
      if (physicsController != null)
      {
        physicsController.SetTargetToFollow(following);
      }
    }
  }
}
