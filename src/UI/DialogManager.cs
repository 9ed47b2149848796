/*
 * Keeps one static registry of dialogs, keyed by each dialog's own DialogName, so that one
 * instance per name can be looked up. Add replaces an earlier entry under the same name. Remove
 * and Get do nothing or return null when the name is absent.
 */
using System.Collections.Generic;

namespace ObmeRix.UI
{
	public class DialogManager
	{
		public static XDialog OpenedDialog;
		public static Dictionary<DialogNames, XDialog> Dialogs = new Dictionary<DialogNames, XDialog>();

		/// <summary>
		/// Adding a second dialog with the same name replaces the first one, so no exception is
		/// thrown for duplicates.
		/// </summary>
		public static void Add(XDialog dialog)
		{
			if (!Dialogs.ContainsKey(dialog.DialogName))
			{
				Dialogs.Add(dialog.DialogName, dialog);
			}
			else
			{
				Dialogs[dialog.DialogName] = dialog;
			}
		}

		public static void Remove(XDialog dialog)
		{
			if (Dialogs.ContainsKey(dialog.DialogName))
			{
				Dialogs.Remove(dialog.DialogName);
			}
		}

		public static void Clear()
		{
			Dialogs.Clear();
		}

		/// <summary>
		/// Returns null for a name that was never added or has been removed, so callers must check
		/// before use.
		/// </summary>
		public static XDialog Get(DialogNames dialogName)
		{
			if (Dialogs.ContainsKey(dialogName))
			{
				return Dialogs[dialogName];
			}
			return null;
		}
	}
}
