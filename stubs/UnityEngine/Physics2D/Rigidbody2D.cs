// Stand-in for Unity's Rigidbody2D (UnityEngine): a body moved by Physics2D.Simulate each fixed step.
// Dynamic bodies get gravity (times gravityScale) and accumulated forces (mass 1); Kinematic bodies move
// by their velocity only; Static bodies do not move. Movement is written to the transform; there is no
// collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();

		private Vector2 m_Velocity;
		private float m_GravityScale = 1f;
		private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
		private bool m_Simulated = true;
		private Vector2 m_Force;

		public Rigidbody2D()
		{
			s_Bodies.Add(this);
		}

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public float gravityScale
		{
			get { return m_GravityScale; }
			set { m_GravityScale = value; }
		}

		public RigidbodyType2D bodyType
		{
			get { return m_BodyType; }
			set
			{
				m_BodyType = value;
				if (value == RigidbodyType2D.Static)
				{
					m_Velocity = Vector2.zero;
				}
			}
		}

		public bool simulated
		{
			get { return m_Simulated; }
			set { m_Simulated = value; }
		}

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		/// <summary>
		/// Force: applied over the next fixed step (velocity += force * step). Impulse: velocity += force at
		/// once. Only Dynamic bodies respond.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (m_BodyType != RigidbodyType2D.Dynamic)
			{
				return;
			}
			if (mode == ForceMode2D.Impulse)
			{
				m_Velocity += force;
			}
			else
			{
				m_Force += force;
			}
		}

		internal void Step(float step, Vector2 gravity)
		{
			if (m_BodyType == RigidbodyType2D.Static)
			{
				m_Force = Vector2.zero;
				return;
			}
			if (m_BodyType == RigidbodyType2D.Dynamic)
			{
				m_Velocity += (gravity * m_GravityScale + m_Force) * step;
			}
			m_Force = Vector2.zero;

			Transform t = transform;
			if (m_Velocity.x != 0f || m_Velocity.y != 0f)
			{
				Vector3 p = t.position;
				t.position = new Vector3(p.x + m_Velocity.x * step, p.y + m_Velocity.y * step, p.z);
			}
		}
	}
}
