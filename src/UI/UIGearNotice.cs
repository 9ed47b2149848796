/*
 * Pops up a notice for a gear when the open event names it. The handler stores the gear name and a
 * clone of its data, then Setup reads the owned level and refreshes the name, level, description,
 * story and icon elements. Setup also restarts two coroutines: one plays the spawn animation after
 * DelayTimeToPlayAnimation, and the other fires the despawn trigger three seconds later. Both are
 * stopped before they restart, so a new notice that arrives while one is shown replaces its
 * content and restarts both timers. Risk grade gear shows RectOfRisk instead of Rect.
 */
using System.Collections;
using ObmeRix.Data;
using ObmeRix.Data.Game;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UIGearNotice : XBehaviour
	{
		//-------------------------------------------------------------------------------
		[SerializeField]    public GameObject Rect;
		[SerializeField]    public GameObject RectOfRisk;

		/// <summary>
		/// Optional; with no animator the spawn and despawn triggers are skipped, but the texts
		/// still refresh.
		/// </summary>
		[SerializeField]    public Animator Animator;

		// 이미지 ---------
		[SerializeField]    public UCBaseImage BackgroundOutlineImage;
		[SerializeField]    public UCBaseImage[] GearIconOutlineImages;
		[SerializeField]    public UCBaseImage[] GearIconImages;

		// 표시 Text ---------
		[SerializeField]    public UCBaseText GearLevelText;
		[SerializeField]    public UCGearText[] GearNameTexts;
		[SerializeField]    public UCGearText[] GearDescTexts;
		[SerializeField]    public UCGearText[] GearStoryTexts;

		/// <summary>
		/// Seconds to wait before the spawn animation; a value near zero plays it immediately
		/// within the same call.
		/// </summary>
		[SerializeField]    public float DelayTimeToPlayAnimation;

		private GearNames m_gearName;
		private GearData m_gearData;
		private XGear m_gearInfo;
		/// <summary>
		/// Each coroutine handle is cleared when its coroutine finishes or is stopped, so a
		/// non-null handle means that timer is still running.
		/// </summary>
		private Coroutine m_delaySpawnCoroutine;
		private Coroutine m_despawnCoroutine;

		protected override void RegisterGlobalEvent()
		{
			base.RegisterGlobalEvent();
			GlobalEvent<GearNames>.Register(GlobalEventType.UI_GEAR_NOTICE_OPEN, OnGearNoticeOpened);
		}

		protected override void UnregisterGlobalEvent()
		{
			base.UnregisterGlobalEvent();
			GlobalEvent<GearNames>.Unregister(GlobalEventType.UI_GEAR_NOTICE_OPEN, OnGearNoticeOpened);
		}

		public void OnGearNoticeOpened(GearNames gearName)
		{
			this.m_gearName = gearName;
			this.m_gearData = JsonDataManager.FindGearDataClone(gearName);
			this.Setup();
		}

		private void Setup()
		{
			// The level stays 1 when there is no game data or the gear is not owned.
			int level = 1;
			if (GameApp.data != null)
			{
				this.m_gearInfo = GameApp.data.gear.Find(this.m_gearName);
				level = (this.m_gearInfo != null) ? this.m_gearInfo.Level : 1;
			}

			bool isSelected = true;
			this.RefreshName(level);
			this.RefreshLevel(level, isSelected);
			this.RefreshDesc(level, isSelected);
			this.RefreshStory(level);
			this.RefreshImage();

			// Stop is called before each start, so at most one delay coroutine and one despawn
			// coroutine run at a time.
			this.StopDelaySpawn();
			this.StartDelaySpawn();
			this.StopAutoDespawn();
			this.StartAutoDespawn();

			if (this.Rect != null)
			{
				// Exactly one of the two layouts is active, chosen by whether the gear's grade is
				// Risk.
				this.Rect.SetActive(!(this.m_gearData.Grade == Grades.Risk));
			}

			if (this.RectOfRisk != null)
			{
				this.RectOfRisk.SetActive(this.m_gearData.Grade == Grades.Risk);
			}
		}

		private void RefreshName(int level)
		{
			for (int i = 0; i < this.GearNameTexts.Length; i++)
			{
				if (this.GearNameTexts[i] != null)
				{
					this.GearNameTexts[i].Setup(this.m_gearName, level);
					this.GearNameTexts[i].RefreshText();
					this.GearNameTexts[i].SetColor(ColorEx.ToColor(this.m_gearData.Grade));
				}
			}
		}

		private void RefreshLevel(int level, bool isSelected)
		{
			if (this.GearLevelText != null)
			{
				// Active grade gear shows no level. For other grades, isSelected picks the
				// coloured level string over the plain one, and both are drawn in white.
				if (this.m_gearData.Grade == Grades.Active)
				{
					this.GearLevelText.ResetText();
				}
				else if (isSelected == true)
				{
					this.GearLevelText.SetText(StringGetter.GetColorLevel(level));
					this.GearLevelText.SetColor(Color.white);
				}
				else
				{
					this.GearLevelText.SetText(StringGetter.GetLevel(level));
					this.GearLevelText.SetColor(Color.white);
				}
			}
		}

		private void RefreshDesc(int level, bool isSelected)
		{
			for (int i = 0; i < this.GearDescTexts.Length; i++)
			{
				if (this.GearDescTexts[i] != null)
				{
					// Selected is set before Setup; PlayAnimation later reads this flag from the
					// first element.
					this.GearDescTexts[i].Selected = isSelected;
					this.GearDescTexts[i].Setup(this.m_gearName, level);
					this.GearDescTexts[i].RefreshText();
				}
			}
		}

		private void RefreshStory(int level)
		{
			for (int i = 0; i < this.GearStoryTexts.Length; i++)
			{
				if (this.GearStoryTexts[i] != null)
				{
					this.GearStoryTexts[i].Setup(this.m_gearName, level);
					this.GearStoryTexts[i].RefreshText();
				}
			}
		}

		private void RefreshImage()
		{
			if (this.m_gearData != null)
			{
				for (int i = 0; i < this.GearIconImages.Length; i++)
				{
					// Every icon slot shows the same gear icon; the outline colours come from the
					// grade.
					this.GearIconImages[i].SetGearIcon(this.m_gearName);
				}

				this.BackgroundOutlineImage.SetColor(ColorEx.ToColor(this.m_gearData.Grade));

				for (int i = 0; i < this.GearIconOutlineImages.Length; i++)
				{
					if (this.GearIconOutlineImages[i] != null)
					{
						this.GearIconOutlineImages[i].SetGradeInline(this.m_gearData.Grade);
					}
				}
			}
		}

		private void RefreshWithCurrentLevel()
		{
			int level = (this.m_gearInfo != null) ? this.m_gearInfo.Level : 1;
			this.RefreshLevel(level, true);
			this.RefreshDesc(level, true);
		}

		private void PlayAnimation()
		{
			if (this.Animator == null)
			{
				return;
			}

			// IsChanged is the inverse of the first description's Selected flag. Setup always
			// passes true, so a notice opened by the event sets it to false. This line needs at
			// least one element in GearDescTexts.
			this.Animator.UpdateAnimatorBoolIfExists("IsChanged", !this.GearDescTexts[0].Selected);
			this.Animator.UpdateAnimatorTriggerIfExists("Spawn");
		}

		#region Coroutine ( DelaySpawn)
		private void StartDelaySpawn()
		{
			// Approximately treats tiny float differences as zero, so a delay of 0 in the
			// inspector skips the coroutine.
			if (UnityEngine.Mathf.Approximately(0f, this.DelayTimeToPlayAnimation) == false)
			{
				this.m_delaySpawnCoroutine = base.StartCoroutine(this.ProcessDelaySpawn());
				return;
			}

			this.PlayAnimation();
		}

		private void StopDelaySpawn()
		{
			if (this.m_delaySpawnCoroutine != null)
			{
				base.StopCoroutine(this.m_delaySpawnCoroutine);
				this.m_delaySpawnCoroutine = null;
			}
		}

		private IEnumerator ProcessDelaySpawn()
		{
			yield return new WaitForSeconds(this.DelayTimeToPlayAnimation);

			this.PlayAnimation();
			// Cleared after playing, so a later StopDelaySpawn does not try to stop a coroutine
			// that has already finished.
			this.m_delaySpawnCoroutine = null;
		}
		#endregion Coroutine ( DelaySpawn)

		#region Coroutine ( AutoDespawn)
		private void StartAutoDespawn()
		{
			// The guard stops a second call from starting a parallel timer while one runs. Setup
			// stops the old timer first, so each notice restarts the full three seconds.
			if (this.m_despawnCoroutine == null)
			{
				this.m_despawnCoroutine = base.StartCoroutine(this.ProcessAutoDespawn());
			}
		}

		private void StopAutoDespawn()
		{
			if (this.m_despawnCoroutine != null)
			{
				base.StopCoroutine(this.m_despawnCoroutine);
				this.m_despawnCoroutine = null;
			}
		}

		private IEnumerator ProcessAutoDespawn()
		{
			const float DELAY_DESPAWN_TIME_IN_SECONDS = 3f;
			yield return new WaitForSeconds(DELAY_DESPAWN_TIME_IN_SECONDS);

			if (Animator != null)
			{
				// Only the Despawn trigger is set here, and only when it exists on the animator.
				Animator.UpdateAnimatorTriggerIfExists("Despawn");
			}
			this.m_despawnCoroutine = null;
		}
		#endregion Coroutine ( AutoDespawn)
	}
}
