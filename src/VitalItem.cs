/*
 * Base component for a current and a maximum value, such as health, with an optional on-screen
 * progress bar. OnInit finds the owning Character among the parents, and SpawnProgressBar later
 * uses it to choose the bar type and anchor. The set methods cap Current at Max.
 * RefreshProgressBar, DecreaseProgressBar and IncreaseProgressBar push values to the bar whenever
 * one is held. OnDamage and OnDie are empty virtual hooks.
 */
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class VitalItem : XBehaviour
    {
        /// <summary>
        /// Set by OnInit from FindFirstParentCompnent&lt;Character&gt;(). When it is null,
        /// SpawnProgressBar anchors the bar to this object's own transform.
        /// </summary>
        protected Character owner;

        [SerializeField]
        protected int currentValue;
        [SerializeField]
        protected int maxValue;

        public bool UseSpawnedProgressBar = false;
        public bool UseSpawnedProgressBarAtStart = false;
        public Vector2 ProgressBarOffset;
        public UIProgressBar ProgressBar;

        public virtual int Current
        {
            get
            {
                return this.currentValue;
            }
            protected set
            {
                this.currentValue = value;
            }
        }

        public virtual int Max
        {
            get
            {
                return this.maxValue;
            }
            protected set
            {
                this.maxValue = value;
            }
        }

        /// <summary>
        /// Current divided by Max as a float: 30 of 120 gives 0.25. A zero or negative Current or
        /// Max gives 0, which also avoids dividing by zero.
        /// </summary>
        public virtual float Rate
        {
            get
            {
                if (this.Current > 0 && this.Max > 0)
                {
                    return (float)this.Current / this.Max;
                }

                return 0;
            }
        }

        protected override void OnInit()
        {
            base.OnInit();
            this.owner = this.FindFirstParentCompnent<Character>();
        }

        public virtual void OnDamage(DamageInfo damageInfo)
        {
        }

        public virtual void OnDie(DamageInfo damageInfo)
        {
        }

        /// <summary>
        /// Current is refilled to Max when it is exactly 0, or whenever resetCurrent is true;
        /// otherwise it is kept, even if negative. The bar is not refreshed here.
        /// </summary>
        public virtual void ResetValue(bool resetCurrent = false)
        {
            if (this.Current == 0)
            {
                this.Current = this.Max;
            }
            else
            {
                if (resetCurrent)
                {
                    this.Current = this.Max;
                }
            }
        }

        /// <summary>
        /// Zero and the value already held are both ignored, so this call can never empty the
        /// value. Other values are capped at Max but not raised to 0: with Max 100, 150 becomes 100
        /// and -5 stays -5. The bar refreshes only when this branch runs.
        /// </summary>
        public virtual void SetCurrentValue(int newCurrent)
        {
            if (newCurrent != 0 && this.Current != newCurrent)
            {
                this.Current = Mathf.Min(newCurrent, this.Max);
                this.RefreshProgressBar();
            }
        }

        /// <summary>
        /// Three modes. With isResetCurrent, Max is replaced and ResetValue refills Current only if
        /// it was 0. With isProportion, a larger Max adds the increase to Current, while a smaller
        /// one just clamps it. Otherwise Current is clamped to the new Max. No mode refreshes the
        /// bar.
        /// </summary>
        public virtual void SetMaxValue(int newMax, bool isResetCurrent = false, bool isProportion = false)
        {
            if (isResetCurrent)
            {
                this.Max = newMax;
                this.ResetValue();
            }
            else
            {
                if (isProportion)
                {
                    if (this.Max < newMax)
                    {
                        // Current 50 with Max 100 raised to 120 gives 50 + 20 = 70, then clamped
                        // to the range 0 to 120.
                        int addedCurrent = this.Current + (newMax - this.Max);
                        this.Current = Mathf.Clamp(addedCurrent, 0, newMax);
                    }
                    else
                    {
                        this.Current = Mathf.Clamp(this.Current, 0, newMax);
                    }

                    this.Max = newMax;
                }
                else
                {
                    this.Max = newMax;
                    this.Current = Mathf.Clamp(this.Current, 0, this.Max);
                }
            }
        }

        /// <summary>
        /// Spawns at most one bar, and only when UseSpawnedProgressBar is set and no bar is held.
        /// Elite is tested first and gets the elite bar labelled with its level. Monster and player
        /// owners get the monster bar at HUDPoint. An owner of any other Character type gets none.
        /// The new bar is not filled until RefreshProgressBar runs.
        /// </summary>
        public virtual void SpawnProgressBar()
        {
            if (this.UseSpawnedProgressBar == false)
            {
                return;
            }

            if (this.ProgressBar != null)
            {
                return;
            }

            if (this.owner != null)
            {
                if (this.owner is EliteCharacter)
                {
                    EliteCharacter elite = this.owner as EliteCharacter;
                    this.ProgressBar = ResourceManager.SpawnEliteHealthBar(this.owner.HUDPoint, this.ProgressBarOffset);
                    if (this.ProgressBar != null)
                    {
                        this.ProgressBar.SetLevelText(elite.Level.ToPriceSpriteStringRed());
                    }
                }
                else if (this.owner is MonsterCharacter)
                {
                    this.ProgressBar = ResourceManager.SpawnMonsterHealthBar(this.owner.HUDPoint, this.ProgressBarOffset);
                }
                else if (this.owner is PlayerCharacter)
                {
                    this.ProgressBar = ResourceManager.SpawnMonsterHealthBar(this.owner.HUDPoint, this.ProgressBarOffset);
                }
            }
            else
            {
                this.ProgressBar = ResourceManager.SpawnMonsterHealthBar(this.transform, this.ProgressBarOffset);
            }
        }

        /// <summary>
        /// Despawns the held bar and drops the reference, so SpawnProgressBar can create a new one.
        /// </summary>
        public virtual void DespawnProgressBar()
        {
            if (this.ProgressBar != null)
            {
                this.ProgressBar.Despawn();
                this.ProgressBar = null;
            }
        }

        /// <summary>
        /// Reads the backing field rather than the virtual Current, so a subclass override of
        /// Current is not consulted here.
        /// </summary>
        public bool CheckCurrentValueIsMax()
        {
            return this.currentValue == this.Max;
        }

        /// <summary>
        /// Replaces the reference without despawning any bar already held.
        /// </summary>
        public void SetProgressBar(UIProgressBar newProgressBar)
        {
            this.ProgressBar = newProgressBar;
        }

        /// <summary>
        /// Writes the fill rate, max and value text, then sets the bar's DespawnEvent so the
        /// reference held here is cleared when the bar invokes it. Each refresh replaces any
        /// earlier callback.
        /// </summary>
        public void RefreshProgressBar()
        {
            if (this.ProgressBar != null)
            {
                this.ProgressBar.SetFillAmount(this.Rate);
                this.ProgressBar.SetMaxValue(this.Max);
                this.ProgressBar.SetValueText(this.Current, this.Max);

                this.ProgressBar.DespawnEvent = () =>
                {
                    this.ProgressBar = null;
                };
            }
        }

        /// <summary>
        /// The rate divides by Max, so 45 of 180 gives 0.25, and the text shows the rounded value.
        /// A Max of 0 makes the float division give an infinite or NaN rate.
        /// </summary>
        protected void DecreaseProgressBar(float currentHealth)
        {
            if (this.ProgressBar != null)
            {
                float rate = currentHealth / this.Max;

                this.ProgressBar.DecreaseProgressBar(rate);
                this.ProgressBar.DecreaseText(Mathf.RoundToInt(currentHealth));
            }
        }

        /// <summary>
        /// Passes both the old and the new rate, each divided by Max: going from 20 to 60 with Max
        /// 80 gives 0.25 to 0.75. The text shows the rounded new value.
        /// </summary>
        protected void IncreaseProgressBar(float prevHealth, float currentHealth)
        {
            if (this.ProgressBar != null)
            {
                float prevRate = prevHealth / this.Max;
                float currRate = currentHealth / this.Max;

                this.ProgressBar.Increase(prevRate, currRate);
                this.ProgressBar.SetValueText(Mathf.RoundToInt(currentHealth).ToString());
            }
        }

        // Log
        protected void LogInfo(string format, params object[] args)
        {
            // Hands the message to AssetManager under the LogInfoTypes.Vital category.
            AssetManager.LogInfo(LogInfoTypes.Vital, format, args);
        }

        protected void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.Vital, format, args);
        }
    }
}
