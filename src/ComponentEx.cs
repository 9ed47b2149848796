using System.Text;
using UnityEngine;

namespace ObmeRix
{
	public static class ComponentEx
	{
		/// <summary>
		/// The first T found on the component's own object or, going up, on one of its parents;
		/// null when there is none.
		/// </summary>
		public static T FindFirstParentCompnent<T>(this Component component) where T : Component
		{
			Transform current = component.transform;
			while (current != null)
			{
				T found = current.GetComponent<T>();
				if (found != null)
				{
					return found;
				}

				current = current.parent;
			}

			return null;
		}

		/// <summary>
		/// Names from the root down to the component's object, joined by '/', e.g. "Stage/Room/Monster".
		/// </summary>
		public static string GetHierarchyPath(this Component component)
		{
			if (component == null)
			{
				return "null";
			}

			StringBuilder builder = new StringBuilder();
			Transform current = component.transform;
			while (current != null)
			{
				if (builder.Length > 0)
				{
					builder.Insert(0, '/');
				}

				builder.Insert(0, current.name);
				current = current.parent;
			}

			return builder.ToString();
		}
	}
}
