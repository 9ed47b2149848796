/*
 * Holds per-FontType floaty text settings. GetInfo returns the first entry with a matching type,
 * or null when none matches.
 */
using UnityEngine;

namespace ObmeRix.UI
{
    public class XFloatyTextGuide : XBehaviour
    {
        public XFloatyTextInfo[] Infos = null;

        public XFloatyTextInfo GetInfo(XFloatyText.FontTypes fontType)
        {
            for (int i = 0; i < this.Infos.Length; i++)
            {
                if (this.Infos[i].FontType == fontType)
                {
                    return this.Infos[i];
                }
            }
            return null;
        }
    }
}
