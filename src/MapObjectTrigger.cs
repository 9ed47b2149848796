/*
 * Trigger zone that raises OnEnter and OnExit when a collider with the target tag, on a layer in
 * TargetLayerMask, enters or leaves. Lock and Unlock switch TriggerCollider and record the state
 * in m_IsLocked. With UseOnce, the first matching exit locks the zone. At start the whole object
 * is deactivated if a required character or weapon does not match the current selection.
 * ActivateProcess and DeactiveProcess start the optional camera follow, camera zoom and
 * cinematics.
 */
using ObmeRix.ProCamera;
using UnityEngine;

namespace ObmeRix
{
	public class MapObjectTrigger : XBehaviour
	{
		public GameTags TargetTag;

		public LayerMask TargetLayerMask;

		public bool UseOnce;

		public CharacterNames CharacterName;

		public WeaponNames WeaponName;

		public Collider2D TriggerCollider;

		public Rigidbody2D TriggerRigidbody2D;

		public SpriteRenderer TriggerRenderer;

		public bool UseBlink;

		public float BlinkWaitTime;

		public bool DefaultLockOnStart;

		public bool UseStopCharacterPhysics;

		public MapObjectTriggerEnterEvent OnEnter;

		public MapObjectTriggerEnterEvent OnExit;

		public BattleCameraFollow CameraFollow;

		public BattleCameraZoom CameraZoom;

		public CinematicController AppearCinematic;

		public CinematicController DisappearCinematic;

		private bool m_IsLocked;

		protected override void OnInit()
		{
			base.OnInit();
			if (TriggerRenderer != null)
			{
				TriggerRenderer.enabled = false;
			}
			// At init the lock state always follows DefaultLockOnStart, so the collider starts out
			// matching it.
			if (DefaultLockOnStart)
			{
				Lock();
			}
			else
			{
				Unlock();
			}
		}

		protected override void OnStart()
		{
			base.OnStart();
			// The weapon check runs only if the character check passes. A value of None in either
			// field accepts any selection.
			if (!CheckTriggerCharacter())
			{
				SetActive(false);
			}
			else if (!CheckTriggerWeapon())
			{
				SetActive(false);
			}
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			if (CheckTriggerCollision(collision))
			{
				// Blinking disables the collider before the enter event runs. A lock made by a
				// listener then keeps it disabled.
				StartBlink();
				StopCharacterPhysics(collision);
				CallEnterEvent();
			}
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
			if (CheckTriggerCollision(collision))
			{
				CallExitEvent();
				if (UseOnce)
				{
					Lock();
				}
			}
		}

		private bool CheckTriggerCollision(Collider2D collision)
		{
			// A collider must match both the tag and the layer mask.
			if (GameTag.CompareTag(collision, TargetTag) && GameLayer.Mask.IsInMask(collision.gameObject.layer, TargetLayerMask))
			{
				return true;
			}
			return false;
		}

		private bool CheckTriggerCharacter()
		{
			return CharacterName == CharacterNames.None || CharacterName == GameApp.data.character.CurrentCharacterName;
		}

		private bool CheckTriggerWeapon()
		{
			return WeaponName == WeaponNames.None || WeaponName == GameApp.data.weapon.CurrentWeaponName;
		}

		/// <summary>
		/// Removes both the external force velocity and the regular velocity of the character found
		/// for the collider.
		/// </summary>
		private void StopCharacterPhysics(Collider2D collision)
		{
			if (UseStopCharacterPhysics)
			{
				Character character = CharacterManager.Instance.Find(collision);
				if (character != null)
				{
					character.physicsController.ResetForceVelocityExtern();
					character.physicsController.ResetVelocity();
				}
			}
		}

		private void CallEnterEvent()
		{
			if (OnEnter != null)
			{
				OnEnter.Invoke();
			}
		}

		private void CallExitEvent()
		{
			if (OnExit != null)
			{
				OnExit.Invoke();
			}
		}

		private void StartBlink()
		{
			if (UseBlink)
			{
				StartCoroutine(ProcessBlink());
			}
		}

		/// <summary>
		/// The collider is disabled for BlinkWaitTime seconds, or until the end of the frame when
		/// that is about zero. It is re-enabled only if nothing locked the zone in the meantime.
		/// </summary>
		private System.Collections.IEnumerator ProcessBlink()
		{
			TriggerCollider.enabled = false;
			if (!Mathf.Approximately(0f, BlinkWaitTime))
			{
				yield return new WaitForSeconds(BlinkWaitTime);
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
			if (!m_IsLocked)
			{
				TriggerCollider.enabled = true;
			}
		}

		public void Lock()
		{
			m_IsLocked = true;
			if (TriggerCollider != null)
			{
				TriggerCollider.enabled = false;
			}
		}

		public void Unlock()
		{
			m_IsLocked = false;
			if (TriggerCollider != null)
			{
				TriggerCollider.enabled = true;
			}
		}

		/// <summary>
		/// Each call starts its own coroutine, and nothing here cancels it. A Lock made during the
		/// delay is overridden when the delay ends.
		/// </summary>
		public void Unlock(float delayTime)
		{
			StartCoroutine(ProcessUnlockWithDelayTime(delayTime));
		}

		private System.Collections.IEnumerator ProcessUnlockWithDelayTime(float delayTime)
		{
			yield return new WaitForSeconds(delayTime);
			Unlock();
		}

		public void ActivateProcess()
		{
			if (CameraFollow != null)
			{
				CameraFollow.Activate();
			}
			if (CameraZoom != null)
			{
				CameraZoom.Activate();
			}
			if (AppearCinematic != null)
			{
				AppearCinematic.StartCinematic();
			}
		}

		public void DeactiveProcess()
		{
			if (CameraFollow != null)
			{
				CameraFollow.Deactivate();
			}
			if (CameraZoom != null)
			{
				CameraZoom.Deactivate();
			}
			if (DisappearCinematic != null)
			{
				DisappearCinematic.StartCinematic();
			}
		}
	}
}
