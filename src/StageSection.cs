/*
 * Controls one map section: its covers, lights, gear-box price prompt and blocking collisions.
 * When the player enters the trigger, the call goes through Group, which enters this section and
 * exits its siblings; leaving the trigger calls ExitSection directly. ActivateSection locks the
 * collisions. DeactivateSection or CompleteSection unlocks them, and so does stage start when
 * progress already lists this section's SID. Completion records the SID in progress, so a later
 * stage start unlocks the section again.
 */
using System;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

namespace ObmeRix
{
	public class StageSection : Entity
	{
		public StageSectionGroup Group;

		/// <summary>
		/// Must equal this section's position in Group.Sections, since the group enters whichever
		/// section sits at this index.
		/// </summary>
		public int Index;

		public MonsterSpawnerGroups[] MonsterSpawnerGroups;

		public MapObject[] SectionCollisions;

		public StageSectionCover[] SectionCovers;

		public Light2D[] Lights;

		public MultishopGearBox GearBox;

		/// <summary>
		/// Guards CompleteSection so OnCompleted and its progress write run once per instance.
		/// </summary>
		private bool m_isCompleted;

		protected override void OnInit()
		{
			base.OnInit();

			Generate();
		}

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
		}

		/// <summary>
		/// Unlocks collisions for a section already recorded as used, so a cleared section stays
		/// passable.
		/// </summary>
		protected void OnStageStarted()
		{
			if (GameApp.data.progress.ContainsUsedObject(SID))
			{
				DeactivateCollision();
			}
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			// Only the player counts; colliders with no character or with another character type
			// are ignored.
			Character character = CharacterManager.Instance.Find(collision);
			if (character != null && CharacterTypes.Player == character.Type)
			{
				OnEnterSection();
			}
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
			Character character = CharacterManager.Instance.Find(collision);
			if (character != null && CharacterTypes.Player == character.Type)
			{
				ExitSection();
			}
		}

		private void OnEnterSection()
		{
			// Without a group, entering does nothing, because EnterSection is reached only through
			// the group.
			if (Group != null)
			{
				Group.OnEnterSection(Index);
			}
		}

		public void EnterSection()
		{
			DeactivateCover();
			ActivateLights();
			ActivateGearBoxPriceInteraction();
		}

		public void ExitSection()
		{
			ActivateCover();
			DeactivateLights();
			DeactivateGearBoxPriceInteraction();
		}

		public void ActivateCover()
		{
			if (SectionCovers != null)
			{
				for (int i = 0; i < SectionCovers.Length; i++)
				{
					// Halts a fade begun by DeactivateCover before forcing full alpha, so the
					// cover ends fully shown.
					SectionCovers[i].StopFadeOut();
					SectionCovers[i].SetAlpha(1f);
				}
			}
		}

		public void DeactivateCover()
		{
			if (SectionCovers != null)
			{
				for (int i = 0; i < SectionCovers.Length; i++)
				{
					SectionCovers[i].FadeOut(1f);
				}
			}
		}

		private void ActivateCollision()
		{
			if (SectionCollisions != null)
			{
				for (int i = 0; i < SectionCollisions.Length; i++)
				{
					SectionCollisions[i].Lock();
				}
			}
		}

		private void DeactivateCollision()
		{
			if (SectionCollisions != null)
			{
				for (int i = 0; i < SectionCollisions.Length; i++)
				{
					SectionCollisions[i].Unlock();
				}
			}
		}

		private void ActivateLights()
		{
			if (Lights != null)
			{
				for (int i = 0; i < Lights.Length; i++)
				{
					Lights[i].gameObject.SetActive(true);
				}
			}
		}

		private void DeactivateLights()
		{
			if (Lights != null)
			{
				for (int i = 0; i < Lights.Length; i++)
				{
					Lights[i].gameObject.SetActive(false);
				}
			}
		}

		public void ActivateSection()
		{
			ActivateCollision();
		}

		public void DeactivateSection()
		{
			DeactivateCollision();
		}

		private void ActivateGearBoxPriceInteraction()
		{
			if (this.GearBox != null)
			{
				// An operated gear box gets no price prompt, while despawning on exit runs either
				// way.
				if (!this.GearBox.IsOperated)
				{
					this.GearBox.SpawnSensorPriceInteraction();
				}
			}
		}

		private void DeactivateGearBoxPriceInteraction()
		{
			if (this.GearBox != null)
			{
				this.GearBox.DespawnSensorInteractions();
			}
		}

		/// <summary>
		/// Returns true when the array is null or empty. With groups whose IsCompleted values are
		/// true then false, it returns false at the second group.
		/// </summary>
		public bool CheckAllMonsterSpawnerGroupsAreComplete()
		{
			if (MonsterSpawnerGroups != null)
			{
				for (int i = 0; i < MonsterSpawnerGroups.Length; i++)
				{
					if (false == MonsterSpawnerGroups[i].IsCompleted)
					{
						return false;
					}
				}
			}
			return true;
		}

		public void CompleteSection()
		{
			if (false == m_isCompleted)
			{
				m_isCompleted = true;
				OnCompleted();
			}
		}

		private void OnCompleted()
		{
			DeactivateCollision();
			GameApp.data.progress.AddUsedObject(SID);
		}
	}
}
