using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// 구역별 진행도를 필요로 하므로 문이 닫혀있으면 통과할 수 없다.
	/// </summary>
	public class SectionDoor : MapObject
	{
		/// <summary>
		/// When locked, the collider blocks the way and the door is shown. Unlocking reverses both.
		/// </summary>
		public override void Lock()
		{
			base.Lock();

			if (m_boxCollider2D != null)
			{
				m_boxCollider2D.enabled = true;
			}

			if (m_renderer != null)
			{
				m_renderer.SetActive(true);
			}
		}

		public override void Unlock()
		{
			base.Unlock();

			if (m_boxCollider2D != null)
			{
				m_boxCollider2D.enabled = false;
			}

			if (m_renderer != null)
			{
				m_renderer.SetActive(false);
			}
		}
	}
}
