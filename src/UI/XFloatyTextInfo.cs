/*
 * Serializable settings for one floaty text FontType, filled in XFloatyTextGuide.Infos and read by
 * XFloatyText.
 */
using System;
using UnityEngine;

namespace ObmeRix.UI
{
    [Serializable]
    public class XFloatyTextInfo
    {
        public XFloatyText.FontTypes FontType;

        public bool UseLocalizeFontSize;

        public int FontSize;

        public Color FontColor;

        public Vector2 Velocity;

        public Vector2 Offset;

        public Vector2 RandomArea;

        public float MoveWaitTime;

        public float FadeOutDelayTime;

        public float FadeOutDuration;
    }
}
