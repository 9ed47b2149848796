/*
 * Drives a drone's animator from its owner's physics velocity and swaps the owner's sorting layer
 * around the animator barrier state: PlayerFront while inside it and PlayerBehind after it.
 */
namespace ObmeRix
{
  public class DroneAnimator : CharacterAnimator
  {
    protected override void OnInit()
    {
      base.OnInit();
    }

    public override void UpdatePhysicsAnimatorParameters()
    {
      // Velocity is pushed only when the animator, the owner and its physics controller all exist;
      // otherwise the parameters keep their last values.
      if (animator == null)
      {
        return;
      }

      if (owner == null)
      {
        return;
      }

      if (owner.physicsController == null)
      {
        return;
      }

      animator.UpdateAnimatorFloatIfExists("SpeedX", owner.physicsController.Velocity.x);
      animator.UpdateAnimatorFloatIfExists("SpeedY", owner.physicsController.Velocity.y);
    }

    protected override void OnAnimatorBarrierStateEnter()
    {
      base.OnAnimatorBarrierStateEnter();
      if (owner != null)
      {
        // The base handler runs first, and then the sorting layer is changed by name through the
        // enum's string form.
        owner.characterRenderer.SetSortingLayer(GameSortingLayers.PlayerFront.ToString());
      }
    }

    protected override void OnAnimatorBarrierStateExit()
    {
      base.OnAnimatorBarrierStateExit();
      if (owner != null)
      {
        owner.characterRenderer.SetSortingLayer(GameSortingLayers.PlayerBehind.ToString());
      }
    }
  }
}
