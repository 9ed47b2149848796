using System;
using System.Globalization;
using UnityEngine;

namespace ObmeRix.Data
{
	/// <summary>
	/// Turns the text columns of a table row into arrays and vectors when the row is parsed. A
	/// null, empty or "-" cell gives the default the caller passes; list cells are split on commas
	/// and each element is trimmed, so "A, B" gives two elements.
	/// </summary>
	public static class DataConverter
	{
		private static bool IsEmpty(string value)
		{
			return string.IsNullOrWhiteSpace(value) || value.Trim() == "-";
		}

		private static string[] Split(string value)
		{
			string[] values = value.Split(',');
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = values[i].Trim();
			}
			return values;
		}

		/// <summary>
		/// Names are matched ignoring case; a number is taken as the enum value. A name the enum
		/// does not define throws, so a wrong cell is found when the table loads.
		/// </summary>
		public static T[] ToEnumArray<T>(string value, T[] defaultValue) where T : struct
		{
			if (IsEmpty(value))
			{
				return defaultValue;
			}

			string[] values = Split(value);
			T[] results = new T[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				results[i] = (T)Enum.Parse(typeof(T), values[i], true);
			}
			return results;
		}

		public static int[] ToIntArray(string value, int[] defaultValue)
		{
			if (IsEmpty(value))
			{
				return defaultValue;
			}

			string[] values = Split(value);
			int[] results = new int[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				results[i] = int.Parse(values[i], NumberStyles.Integer, CultureInfo.InvariantCulture);
			}
			return results;
		}

		public static float[] ToFloatArray(string value, float[] defaultValue)
		{
			if (IsEmpty(value))
			{
				return defaultValue;
			}

			string[] values = Split(value);
			float[] results = new float[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				results[i] = float.Parse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			return results;
		}

		/// <summary>
		/// "x,y" gives (x, y). A cell that does not hold two numbers gives the default.
		/// </summary>
		public static Vector2 ToVector2(string value, Vector2 defaultValue)
		{
			if (IsEmpty(value))
			{
				return defaultValue;
			}

			string[] values = Split(value);
			float x;
			float y;
			if (values.Length != 2 ||
				!float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
				!float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				return defaultValue;
			}

			return new Vector2(x, y);
		}
	}
}
