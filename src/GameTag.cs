using UnityEngine;


namespace ObmeRix
{
	/// <summary>
	/// Adds GameTags overloads for setting and comparing tags on GameObject, Transform, Collider2D
	/// and Collision2D, matching against the enum value's name.
	/// </summary>
	public static class GameTag
	{
		public static void SetTag(this GameObject self, GameTags tag)
		{
			self.tag = tag.ToString();
		}

		public static bool CompareTag(this GameObject self, GameTags tag)
		{
			// None matches every object, so it works as a no-filter value.
			if (GameTags.None == tag)
			{
				return true;
			}
			// With a string argument Unity's own CompareTag is chosen, so this call does not
			// recurse.
			return self.CompareTag(tag.ToString());
		}

		public static bool CompareTag(this Transform self, GameTags tag)
		{
			if (GameTags.None == tag)
			{
				return true;
			}

			return self.CompareTag(tag.ToString());
		}

		public static bool CompareTag(this Collider2D self, GameTags tag)
		{
			if (GameTags.None == tag)
			{
				return true;
			}

			return self.CompareTag(tag.ToString());
		}

		public static bool CompareTag(this Collision2D self, GameTags tag)
		{
			if (GameTags.None == tag)
			{
				return true;
			}

			return self.collider.CompareTag(tag.ToString());
		}
	}
}
