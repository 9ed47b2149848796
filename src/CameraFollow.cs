/*
 * Each LateUpdate places this object at the followed transform's x and y while keeping its own z,
 * then adds Offset and the ShakeOffset that CameraShake writes. While Following is null, it picks
 * up the player character's transform once that exists.
 */
using UnityEngine;

namespace ObmeRix
{
	public class CameraFollow : XBehaviour
	{
		public Vector3 Offset;

		public Vector3 ShakeOffset;

		/// <summary>
		/// 따라갈 타겟 트랜스폼
		/// </summary>
		public Transform Following;

		protected Vector3 m_resultPosition;

		private void LateUpdate()
		{
			if (Following != null)
			{
				m_resultPosition = new Vector3(Following.position.x, Following.position.y, position.z);
				position = m_resultPosition + Offset + ShakeOffset;
			}
			else
			{
				if (CharacterManager.playerCharacter != null)
				{
					Following = CharacterManager.playerCharacter.transform;
				}
			}
		}
	}
}
