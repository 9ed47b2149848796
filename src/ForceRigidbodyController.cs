using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Throws a dropped object out with a random force and lets it fall on its Rigidbody2D, until
    /// Deactivate hands its movement over to something else.
    /// </summary>
    public class ForceRigidbodyController : XBehaviour
    {
        public Rigidbody2D MyRigidbody;

        /// <summary>
        /// The throw is random between MinForce and MaxForce on each axis, and x goes left or right
        /// at random. For example, (1, 4) to (3, 6) throws up at 4 to 6 and sideways at 1 to 3
        /// units per second.
        /// </summary>
        public Vector2 MinForce = new Vector2(1f, 4f);
        public Vector2 MaxForce = new Vector2(3f, 6f);
        public float GravityScale = 1f;

        protected override void OnInit()
        {
            base.OnInit();

            if (MyRigidbody == null)
            {
                MyRigidbody = GetComponent<Rigidbody2D>();
            }
        }

        public void AddForce()
        {
            if (MyRigidbody == null)
            {
                return;
            }

            float forceX = Random.Range(MinForce.x, MaxForce.x);
            float forceY = Random.Range(MinForce.y, MaxForce.y);
            if (Random.value < 0.5f)
            {
                forceX = -forceX;
            }

            // The throw replaces any earlier velocity, so a pooled object does not keep its old
            // motion. The force is taken as the starting speed, in units per second.
            MyRigidbody.bodyType = RigidbodyType2D.Dynamic;
            MyRigidbody.gravityScale = GravityScale;
            MyRigidbody.velocity = new Vector2(forceX, forceY);
        }

        /// <summary>
        /// Stops the body and takes it off the physics, so it stays where it is unless moved.
        /// </summary>
        public void Deactivate()
        {
            if (MyRigidbody == null)
            {
                return;
            }

            MyRigidbody.velocity = Vector2.zero;
            MyRigidbody.bodyType = RigidbodyType2D.Kinematic;
        }
    }
}
