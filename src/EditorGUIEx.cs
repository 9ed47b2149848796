using System;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// Unity Editor GUI Extensions
    /// </summary>
    public class EditorGUIEx
    {
        private const float kLayoutHeight = 18.0f;

        /// <summary>
        /// Creates a button that is arranged by the automatic layout system with custom style.
        /// </summary>
        public static void Button(string label, UnityAction OnClick = null)
        {
        }

        /// <summary>
        /// Creates a button that is arranged by the automatic layout system with custom style.
        /// </summary>
        public static void Button(string label, GUIStyle style, UnityAction OnClick = null)
        {
        }

        /// <summary>
        /// Creates a button that is arranged by the automatic layout system with custom style.
        /// </summary>
        public static void Button(string label, int width, int height, UnityAction OnClick = null)
        {
        }

        /// <summary>
        /// Makes an Enum popup selection field.
        /// </summary>
        public static Enum EnumPopup(string text, Enum value)
        {
            // Returns null rather than value, so assigning the result back sets the field to null.
            return default;
        }

        /// <summary>
        /// Make an editable field fo a bool value.
        /// </summary>
        public static bool BoolField(string text, bool value)
        {
            // Returns false whatever value is passed in.
            return default;
        }

        /// <summary>
        /// Make an editable field fo a int value.
        /// </summary>
        public static int IntField(string text, int value)
        {
            // Returns 0 regardless of value.
            return default;
        }

        /// <summary>
        /// Make an editable field fo a float value.
        /// </summary>
        public static float FloatField(string text, float value)
        {
            // Returns 0 regardless of value.
            return default;
        }

        /// <summary>
        /// Make an editable field fo a Vector3 value.
        /// </summary>
        public static Vector3 Vector3Field(string text, Vector3 value)
        {
            // Returns Vector3.zero and discards value.
            return default;
        }

        /// <summary>
        /// Make an editable field fo a GameObject value.
        /// </summary>
        public static GameObject GameObjectField(string text, GameObject value)
        {
            // Returns null and discards value.
            return default;
        }

        /// <summary>
        /// Make an editable field fo a Transform value.
        /// </summary>
        public static Transform TransformField(string text, Transform value)
        {
            // Returns null and discards value.
            return default;
        }

        /// <summary>
        /// Makes a label field.
        /// </summary>
        public static void LabelField(string text)
        {
        }

        /// <summary>
        /// Makes sure that the changes in the target will be saved in the scene. You still need to save the scene before it really gets saved.
        /// </summary>
        public static void SetDirty(UnityEngine.Object target)
        {
        }
    }
}
