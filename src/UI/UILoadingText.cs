/*
 * Animates a "Loading" label by adding one trailing dot every IntervalTime seconds, wrapping from
 * three dots back to none. The coroutine is started once in OnStart, and only if the object is
 * active then.
 */
using System.Collections;
using System.Text;
using UnityEngine;

namespace ObmeRix.UI
{
    public class UILoadingText : UCBaseText
	{
		public float IntervalTime = 0.1f;

        private int m_ellipsisCount;

        private StringBuilder m_stringBuilder;

        protected override void OnStart()
        {
            base.OnStart();
            if (this.ActiveInHierarchy)
            {
                m_stringBuilder = new StringBuilder();
                m_ellipsisCount = 0;

                this.StartCoroutine(this.ProcessEllipsis());
            }
        }

        private IEnumerator ProcessEllipsis()
		{
			// IntervalTime is read once, so later changes do not affect the running loop.
			var wait = new WaitForSeconds(IntervalTime);

            while (this.ActiveInHierarchy)
            {
                m_stringBuilder.Clear();
                m_stringBuilder.Append("Loading");
				for (int i = 0; i < m_ellipsisCount; i++)
				{
					m_stringBuilder.Append(".");
				}

				this.SetText(m_stringBuilder.ToString());

				yield return wait;

				m_ellipsisCount += 1;

                // The text cycles through "Loading", "Loading.", "Loading.." and "Loading...",
                // then starts again.
                if (m_ellipsisCount > 3)
                {
                    m_ellipsisCount = 0;
                }
            }
        }
    }
}
