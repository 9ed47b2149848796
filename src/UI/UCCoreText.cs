/*
 * Renders one text facet of a core, chosen by Type, from the inspector fields CoreName, CoreType,
 * CoreAttackMethod, Grade and Selected. Each RefreshText call reads those fields afresh, so
 * callers change them first and then refresh.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCCoreText : UCBaseText
	{
		public enum Types
		{
			None,
			Name,
			Desc,
			SubTitle,
			Value,
			Type,
			TypeDesc,
		}

		public Types Type;
		public CoreNames CoreName;

		public CoreTypes CoreType;
		public CoreAttackMethods CoreAttackMethod;

		public Grades Grade;
		public bool Selected;

		public override void RefreshText()
		{
			// Type None matches no case, so the existing text stays as it is. The other lookups
			// clear the text with null when their enum is None.
			switch (Type)
			{
				case Types.Name:
					if (CoreName != CoreNames.None)
					{
						SetText(StringGetter.GetCoreName(CoreName));
					}
					else
					{
						SetText(null);
					}
					break;

				case Types.Desc:
					if (CoreName != CoreNames.None)
					{
						SetText(StringGetter.GetCoreDesc(CoreName));
					}
					else
					{
						SetText(null);
					}
					break;

				case Types.SubTitle:
					if (CoreAttackMethod != CoreAttackMethods.None)
					{
						SetText(StringGetter.GetCoreAttackMethod(CoreAttackMethod));
					}
					else
					{
						SetText(null);
					}
					break;

				case Types.Value:
					float[] upgradedValues;
					float[] additionalValues;
					// The selected form needs loaded game data that contains this core. It shows
					// the values fetched with the flag false next to those fetched with true.
					// Every other case shows only the false-flag values.
					if (GameApp.data != null &&
						GameApp.data.core.ContainsKey(CoreName) &&
						Selected)
					{
						upgradedValues = CoreEx.GetValuesForString(CoreName, Grade, false);
						additionalValues = CoreEx.GetValuesForString(CoreName, Grade, true);
						SetText(StringGetter.GetCoreSelectedValue(CoreName, upgradedValues, additionalValues));
					}
					else
					{
						additionalValues = CoreEx.GetValuesForString(CoreName, Grade, false);
						SetText(StringGetter.GetCoreValue(CoreName, additionalValues));
					}
					break;
				case Types.Type:
					if (CoreType != CoreTypes.None)
					{
						SetText(StringGetter.GetCoreType(CoreType));
					}
					else
					{
						SetText(null);
					}
					break;
				case Types.TypeDesc:
					if (CoreType != CoreTypes.None)
					{
						SetText(StringGetter.GetCoreTypeDesc(CoreType));
					}
					else
					{
						SetText(null);
					}
					break;
			}
		}
	}
}
