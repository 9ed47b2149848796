using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [CreateAssetMenu(fileName = "BuffStateAsset", menuName = "ObmeRix/BuffStateAsset", order = 1)]
    public class BuffStateAsset : ScriptableObject
    {
        [SerializeField]
        protected BuffState m_state;

        public int TID
        {
            get { return this.Name.Enum32ToInt(); }
        }

        public BuffNames Name
        {
            get { return this.m_state.Name; }
        }

        /// <summary>
        /// A clone is returned each call, so callers never change the stored asset state.
        /// </summary>
        public BuffState State
        {
            get
            {
                // 사본 복제하여 사용합니다.
                return this.m_state.Clone();
            }
        }

        public void RefreshStateName()
        {
            // The buff name is refreshed only when the name string no longer matches the enum's name.
            if (this.m_state != null &&
                !string.Equals(m_state.Name.ToString(), m_state.BuffNameString))
            {
                m_state.RefreshBuffName();
            }
        }
    }
}
