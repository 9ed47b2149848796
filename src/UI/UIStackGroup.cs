/*
 * Drives the stack indicators under one pooled object: UIStack state icons and UIStackGauge
 * gauges. Both are collected from the children in OnInit and matched by StackName. SetStack and
 * RemoveStack search the states first and stop at the first match, so a name present in both sets
 * affects only the state. SetDuration applies to every matching state and then to the first
 * matching gauge. InitializeGauge and SetMaxStack touch only the gauges. OnInit must have run
 * before any of these, since every lookup uses the cached arrays.
 */
using Lean.Pool;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.UI
{
    public class UIStackGroup : XBehaviour, IPoolable
	{
        // 상태 컬렉션
        private UIStack[] states;

        // 게이지 컬렉션
        private UIStackGauge[] gauges;

        protected override void OnInit()
        {
            base.OnInit();

            // GetComponentsInChildren also searches this object and, by default, only active
            // children. Indicators added later are not picked up.
            states = this.GetComponentsInChildren<UIStack>();
            gauges = this.GetComponentsInChildren<UIStackGauge>();
        }

        public void OnSpawn()
        {
        }

        public void OnDespawn()
        {
        }

        public void Despawn()
        {
            // Hands the object back to the pool through ResourceManager instead of destroying it.
            ResourceManager.Despawn(this.gameObject);
        }

        /// <summary>
        /// Null-safe on both the arrays and their entries, and it hides every indicator whatever
        /// its name.
        /// </summary>
        public void DeactiveAll()
        {
            if (states != null)
            {
                for (int i = 0; i < states.Length; i++)
                {
                    if (states[i] != null)
                    {
                        states[i].Deactivate();
                    }
                }
            }

            if (gauges != null)
            {
                for (int i = 0; i < gauges.Length; i++)
                {
                    if (gauges[i] != null)
                    {
                        gauges[i].Deactivate();
                    }
                }
            }
        }

        public void InitializeGauge(StackNames stackName)
        {
            for (int i = 0; i < gauges.Length; i++)
            {
                if (gauges[i] != null)
                {
                    if (gauges[i].StackName == stackName)
                    {
                        gauges[i].Initialize();
                        // Only the first gauge with the name is reset.
                        return;
                    }
                }
            }
        }

        public void SetDuration(StackNames stackName, float duration, UnityAction action)
        {
            // Unlike SetStack, this loop does not return. Every state with the name gets the
            // duration and callback, and then the first matching gauge does too.
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] != null)
                {
                    if (states[i].StackName != stackName) { continue; }

                    states[i].SetDuration(duration);
                    states[i].SetCompletedCallback(action);
                }
            }
            for (int i = 0; i < gauges.Length; i++)
            {
                if (gauges[i] != null)
                {
                    if (gauges[i].StackName != stackName) { continue; }

                    gauges[i].SetDuration(duration);
                    gauges[i].SetCompletedCallback(action);
                    return;
                }
            }
        }

        public void SetStack(StackNames stackName, int stack)
        {
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] != null)
                {
                    if (states[i].StackName != stackName) { continue; }

                    // The order is show, then set the value, then restart the timer, so each new
                    // stack extends the indicator's lifetime.
                    states[i].Activate();
                    states[i].Set(stackName, stack);
                    states[i].RestartTimer();
                    return;
                }
            }

            for (int i = 0; i < gauges.Length; i++)
            {
                if (gauges[i] != null)
                {
                    if (gauges[i].StackName != stackName) { continue; }

                    gauges[i].Activate();
                    // A gauge receives the value through Increase, while a state receives it
                    // through Set.
                    gauges[i].Increase(stack);
                    gauges[i].RestartTimer();
                    return;
                }
            }
        }

        public void RemoveStack(StackNames stackName)
        {
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] != null)
                {
                    if (states[i].StackName != stackName) { continue; }

                    // Deactivates only the first indicator found, with states taking priority over
                    // gauges.
                    states[i].Deactivate();
                    return;
                }
            }

            for (int i = 0; i < gauges.Length; i++)
            {
                if (gauges[i] != null)
                {
                    if (gauges[i].StackName != stackName) { continue; }

                    gauges[i].Deactivate();
                    return;
                }
            }
        }

        public void SetMaxStack(StackNames stackName, int maxStack)
        {
            for (int i = 0; i < gauges.Length; i++)
            {
                if (gauges[i] != null)
                {
                    if (gauges[i].StackName != stackName) { continue; }

                    gauges[i].SetMaxStack(maxStack);
                    // Only gauges have a maximum, and only the first gauge with the name gets it.
                    break;
                }
            }
        }
    }
}
