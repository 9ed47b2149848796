namespace ObmeRix.Data
{
	/// <summary>
	/// What a gear slot shows of a gear row: its grade. A GearData converts to it.
	/// </summary>
	public class GearOption
	{
		public Grades Grade;

		public static implicit operator GearOption(GearData data)
		{
			if (data == null)
			{
				return null;
			}

			return new GearOption()
			{
				Grade = data.Grade,
			};
		}
	}
}
