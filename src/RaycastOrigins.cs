/*
 * Holds eight named 2D points, four corners and four sides by name, in a struct marked
 * Serializable so Unity can store it as part of its owner.
 */
using System;
using UnityEngine;

namespace ObmeRix
{
    [Serializable]
    public struct RaycastOrigins
    {
        public Vector2 topLeft;
        public Vector2 topRight;
        public Vector2 bottomLeft;
        public Vector2 bottomRight;
        public Vector2 top;
        public Vector2 bottom;
        public Vector2 left;
        public Vector2 right;
    }
}
