using System;
using Newtonsoft.Json;

namespace ObmeRix.Data
{
	/// <summary>
	/// A core the player owns, as saved: its TID with the grade and level it has reached. What the
	/// core is (name, element, attack slot) is read from the core table.
	/// </summary>
	[Serializable]
	public class XCore
	{
		public int TID;
		public int Grade;
		public int Level;

		public XCore()
		{
		}

		/// <summary>
		/// A new core starts at level 1.
		/// </summary>
		public XCore(int tid, int grade)
		{
			TID = tid;
			Grade = grade;
			Level = 1;
		}

		[JsonIgnore]
		public CoreNames Name
		{
			get { return BitConvert.IntToEnum32<CoreNames>(TID); }
		}

		/// <summary>
		/// None when the core is not in the core table.
		/// </summary>
		[JsonIgnore]
		public CoreAttackMethods CoreAttackMethod
		{
			get
			{
				CoreData data = JsonDataManager.FindCoreDataClone(TID);
				return (data != null) ? data.CoreAttackMethod : CoreAttackMethods.None;
			}
		}

		public CoreTypes GetCoreType()
		{
			CoreData data = JsonDataManager.FindCoreDataClone(TID);
			return (data != null) ? data.Type : CoreTypes.None;
		}

		/// <summary>
		/// The core's element as its number (0 for None).
		/// </summary>
		public int GetCoreTypeTID()
		{
			return BitConvert.Enum32ToInt(GetCoreType());
		}

		public XCore Clone()
		{
			return new XCore()
			{
				TID = TID,
				Grade = Grade,
				Level = Level,
			};
		}

		/// <summary>
		/// The core a table row names, for reading what the row says of it (CoreAttackMethod); no grade or level, as
		/// no core is owned.
		/// </summary>
		public static implicit operator XCore(CoreData data)
		{
			if (data == null)
			{
				return null;
			}

			return new XCore() { TID = data.TID };
		}
	}
}
