/*
 * Static helpers taking rays, lines, rectangles, crosses, text, gizmo shapes and circles in 2D or
 * 3D coordinates, with optional color, duration and font size. DrawCross is the only shape built
 * from other methods here, and a private helper turns a Color into a lowercase color name.
 */
using UnityEngine;

namespace ObmeRix
{
    public static class DebugEx
    {
        public static void DrawRay(Vector2 start, Vector2 dir)
        {
        }

        public static void DrawRay(Vector2 start, Vector2 dir, Color color)
        {
        }

        public static void DrawRay(Vector2 start, Vector2 dir, Color color, float duration)
        {
        }

        public static void DrawLine(Vector2 start, Vector2 end, Color color)
        {
        }

        public static void DrawLine(Vector2 start, Vector2 end, Color color, float duration)
        {
        }

        public static void DrawRectangle(Rect rect, Color color, float duration = 0.0f)
        {
        }

        public static void DrawRectangle(Vector2 center, Vector2 size, float duration = 0.0f)
        {
        }

        public static void DrawRectangle(Vector2 center, Vector2 size, Color color, float duration = 0.0f)
        {
        }

        /// <summary>
        /// One unit on each side of center makes a plus sign 2 units across: center (3,4) gives a
        /// vertical line from (3,5) to (3,3) and a horizontal one from (2,4) to (4,4), both with
        /// the given color and duration.
        /// </summary>
        public static void DrawCross(Vector2 center, Color color, float duration = 0.0f)
        {
            DrawLine(center + Vector2.up, center + Vector2.down, color, duration);
            DrawLine(center + Vector2.left, center + Vector2.right, color, duration);
        }

        public static void DrawText(string text, Vector3 position)
        {
        }

        public static void DrawText(string text, Vector3 position, Color? color)
        {
        }

        public static void DrawText(string text, Vector3 position, Color? color, int fontSize)
        {
        }

        public static void DrawGizmoRay(Vector3 v3From, Vector3 v3Dir)
        {
        }

        public static void DrawGizmoRay(Vector3 v3From, Vector3 v3Dir, Color color)
        {
        }

        public static void DrawGizmoLine(Vector3 v3From, Vector3 v3To)
        {
        }

        public static void DrawGizmoLine(Vector3 v3From, Vector3 v3To, Color color)
        {
        }

        public static void DrawGizmoRectangle(
            Vector3 v3TopLeft, Vector3 v3TopRight, Vector3 v3BottomLeft, Vector3 v3BottomRight)
        {
        }

        public static void DrawGizmoRectangle(Vector2 center, Vector2 size)
        {
        }

        public static void DrawGizmoCircle(Vector2 center, float radius)
        {
        }

        public static void DrawGizmoCircle(Vector2 center, float radius, Color color)
        {
        }

        private static Color backup;

        /// <summary>
        /// Color.Equals compares all four components exactly, so only exact matches of the eight
        /// listed constants get their own names; Color.clear, blue at alpha 0.5 and Color.white
        /// itself all fall through to "white". Color.grey and Color.gray hold the same value, so
        /// "grey" covers both.
        /// </summary>
        private static string ColorToString(Color color)
        {
            if (Color.black.Equals(color))
            {
                return "black";
            }
            else if (Color.blue.Equals(color))
            {
                return "blue";
            }
            else if (Color.cyan.Equals(color))
            {
                return "cyan";
            }
            else if (Color.grey.Equals(color))
            {
                return "grey";
            }
            else if (Color.green.Equals(color))
            {
                return "green";
            }
            else if (Color.magenta.Equals(color))
            {
                return "magenta";
            }
            else if (Color.red.Equals(color))
            {
                return "red";
            }
            else if (Color.yellow.Equals(color))
            {
                return "yellow";
            }

            // Fallback for every color not matched above.
            return "white";
        }
    }
}
