using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// A boundary at the edge of a stage. It sits on the Collision layer, so characters and
    /// projectiles stop at it like at any other wall; StageSystem switches the walls on once the
    /// stage has been set up.
    /// </summary>
    public class StageWall : XBehaviour
    {
        public BoxCollider2D WallCollider;

        protected override void OnInit()
        {
            base.OnInit();

            if (WallCollider == null)
            {
                WallCollider = GetComponent<BoxCollider2D>();
            }

            gameObject.layer = GameLayer.Collision;
        }
    }
}
