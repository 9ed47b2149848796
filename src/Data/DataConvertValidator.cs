/*
 * Reads typed values out of one row's key-to-object dictionary, logging an error and falling back
 * to a caller default when a value cannot be used. Each To method first calls IsValid, which
 * checks that the key exists, that the value is not empty text, and that Convert.ChangeType can
 * turn it into the requested TypeCode. The text-based readers also treat a lone "-" as no value,
 * and the array readers split the text on commas. The sheet name is used only to tag the error
 * logs.
 */
using System;
using System.Collections.Generic;

namespace ObmeRix.Data
{
	/// <summary>
	/// IDataConvert 시 필수 값이 들어갔는지 확인하기 위한 유틸리티</summary>
	public class DataConvertValidator
	{
		/// <summary>
		/// Stored as the reference passed in, so later changes made to that dictionary are seen by
		/// every read.
		/// </summary>
		private Dictionary<string, object> dataDict;
		private readonly string sheetName;

		public DataConvertValidator(string sheetName, Dictionary<string, object> dict)
		{
			dataDict = dict;
			this.sheetName = sheetName;
		}

		private Type GetType(TypeCode code)
		{
			return Type.GetType("System." + Enum.GetName(typeof(TypeCode), code));
		}

		public bool IsValid<T>(string key, TypeCode typeCode)
		{
			if (false == dataDict.ContainsKey(key))
			{
				Log.Error("[{0}/{1}] 키를 가지고 있지 않습니다.", sheetName, key);
				return false;
			}

			object value = dataDict[key];
			if ("" == value.ToString())
			{
				Log.Error("[{0}/{1}] 값이 없습니다.", sheetName, key);
				return false;
			}

			try
			{
				// The converted result is discarded, because this call only tests convertibility.
				// For example, "12" passes Int32, while "abc" throws and is reported as a bad
				// format.
				Convert.ChangeType(value, typeCode);
			}
			catch (Exception)
			{
				Log.Error("[{0}/{1}]의 형식이 잘못되었습니다.", sheetName, key);
				return false;
			}

			return true;
		}

		public T ToEnum<T>(string value, bool ignoreCase = true)
		{
			// An unknown name is not caught here, so Enum.Parse's exception reaches the caller,
			// even from the key-based overloads.
			return (T)Enum.Parse(typeof(T), value, ignoreCase);
		}

		public T ToEnum<T>(string key, T defaultValue)
		{
			if (false == IsValid<string>(key, TypeCode.String))
			{
				return defaultValue;
			}

			return ToEnum<T>((string)dataDict[key]);
		}

		public T[] ToEnumArray<T>(string key, T[] defaultValue = null)
		{
			if (false == IsValid<string>(key, TypeCode.String))
			{
				return defaultValue;
			}

			var strKey = Convert.ToString(dataDict[key]);
			// A "-" cell means an empty list and returns the default instead of an array.
			if ("-" == strKey)
			{
				return defaultValue;
			}

			string[] Values = Convert.ToString(dataDict[key]).Split(',');

			T[] elementTypes = new T[Values.Length];
			for (int i = 0; i < Values.Length; i++)
			{
				elementTypes[i] = ToEnum<T>(Values[i]);
			}
			return elementTypes;
		}

		public bool ToBool(string key, bool defaultValue = true)
		{
			if (false == IsValid<bool>(key, TypeCode.Boolean))
			{
				return defaultValue;
			}

			return Convert.ToBoolean(dataDict[key]);
		}

		public byte ToByte(string key, byte defaultValue = default(byte))
		{
			if (false == IsValid<byte>(key, TypeCode.Byte))
			{
				return defaultValue;
			}

			return Convert.ToByte(dataDict[key]);
		}

		public ushort ToUShort(string key, ushort defaultValue = default(ushort))
		{
			if (false == IsValid<ushort>(key, TypeCode.UInt16))
			{
				return defaultValue;
			}

			return Convert.ToUInt16(dataDict[key]);
		}

		public int ToInt(string key, int defaultValue = 0)
		{
			if (false == IsValid<int>(key, TypeCode.Int32))
			{
				return defaultValue;
			}

			return Convert.ToInt32(dataDict[key]);
		}

		public int[] ToIntArray(string key, int[] defaultValue)
		{
			if (false == IsValid<string>(key, TypeCode.String))
			{
				return defaultValue;
			}

			var strKey = Convert.ToString(dataDict[key]);
			if ("-" == strKey)
			{
				return defaultValue;
			}

			// For example, "1,2,3" gives {1, 2, 3}. Each piece goes through Convert.ToInt32 with
			// no fallback.
			string[] integers = strKey.Split(',');

			var intArray = new int[integers.Length];
			for (int i = 0; i < integers.Length; i++)
			{
				intArray[i] = Convert.ToInt32(integers[i]);
			}
			return intArray;
		}

		public float ToFloat(string key, float defaultValue = default(float))
		{
			if (false == IsValid<float>(key, TypeCode.Single))
			{
				return defaultValue;
			}

			return Convert.ToSingle(dataDict[key]);
		}

		public double ToDouble(string key, double defaultValue = default(double))
		{
			if (false == IsValid<double>(key, TypeCode.Single))
			{
				return defaultValue;
			}

			return Convert.ToDouble(dataDict[key]);
		}

		public new string ToString(string key, string defaultValue = "")
		{
			if (false == IsValid<string>(key, TypeCode.String))
			{
				return defaultValue;
			}

			var strKey = Convert.ToString(dataDict[key]);
			if ("-" == strKey)
			{
				return defaultValue;
			}

			// A backslash followed by n in sheet text becomes a real line break.
			strKey = strKey.Replace("\\n", "\n");
			return strKey;
		}

		public string[] ToStringArray(string key, string[] defaultValue = null)
		{
			if (false == IsValid<string>(key, TypeCode.String))
			{
				return defaultValue;
			}

			var strKey = Convert.ToString(dataDict[key]);
			if ("-" == strKey)
			{
				return defaultValue;
			}

			return Convert.ToString(dataDict[key]).Split(',');
		}

		public int ToHashCode(string key)
		{
			// A missing, empty or "-" value comes back as the empty default and maps to 0. Any
			// other value uses the string's own hash.
			var value = ToString(key);
			if (value.Length == 0)
			{
				return 0;
			}
			return value.GetHashCode();
		}
	}
}
