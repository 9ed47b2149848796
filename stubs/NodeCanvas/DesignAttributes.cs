// Stand-in for ParadoxNotion's editor attributes (ParadoxNotion.Design: Category, Description, Color) that the
// game's tasks carry. They only label the tasks in the editor and do nothing at run time.
using System;

namespace ParadoxNotion.Design
{
	[AttributeUsage(AttributeTargets.Class)]
	public class CategoryAttribute : Attribute
	{
		public readonly string category;

		public CategoryAttribute(string category)
		{
			this.category = category;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class DescriptionAttribute : Attribute
	{
		public readonly string description;

		public DescriptionAttribute(string description)
		{
			this.description = description;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ColorAttribute : Attribute
	{
		public readonly string hexColor;

		public ColorAttribute(string hexColor)
		{
			this.hexColor = hexColor;
		}
	}
}
