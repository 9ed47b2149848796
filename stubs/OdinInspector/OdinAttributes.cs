// Stand-in for Odin Inspector's editor attributes (Sirenix.OdinInspector: Title, FoldoutGroup, HorizontalGroup,
// LabelText, LabelWidth, ShowIf, ReadOnly) on the game's data classes. They only lay out the editor's inspector and
// do nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
	public class TitleAttribute : Attribute
	{
		public string Title;

		public TitleAttribute(string title)
		{
			Title = title;
		}
	}

	public class FoldoutGroupAttribute : Attribute
	{
		public string GroupName;

		public FoldoutGroupAttribute(string groupName)
		{
			GroupName = groupName;
		}
	}

	public class HorizontalGroupAttribute : Attribute
	{
		public string GroupId;

		public HorizontalGroupAttribute(string group)
		{
			GroupId = group;
		}
	}

	public class LabelTextAttribute : Attribute
	{
		public string Text;

		public LabelTextAttribute(string text)
		{
			Text = text;
		}
	}

	public class LabelWidthAttribute : Attribute
	{
		public float Width;

		public LabelWidthAttribute(float width)
		{
			Width = width;
		}
	}

	public class ShowIfAttribute : Attribute
	{
		public string Condition;

		public ShowIfAttribute(string condition)
		{
			Condition = condition;
		}
	}

	public class ReadOnlyAttribute : Attribute
	{
	}
}
