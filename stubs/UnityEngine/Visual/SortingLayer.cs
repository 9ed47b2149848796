// Plain stand-in for Unity's SortingLayer (UnityEngine): the project's sorting layers as a fixed table
// (the order of the game's GameSortingLayers), with their ids and names.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct SortingLayer
	{
		/// <summary>
		/// The project's sorting layers, back to front. The id of a layer is its index here, so
		/// "Default" has id 0 as in Unity.
		/// </summary>
		private static readonly string[] s_Names =
		{
			"Default",
			"Background5",
			"Background4",
			"Background3",
			"Background2",
			"Background1",
			"MapObject",
			"MonsterBehind",
			"Monster",
			"MonsterFront",
			"PlayerBehind",
			"Player",
			"PlayerFront",
			"Projectile",
			"ForeMapObject",
			"Effect",
			"Foreground2",
			"Foreground1",
			"ForeEffect"
		};

		private int m_Id;

		public int id
		{
			get { return m_Id; }
		}

		public string name
		{
			get { return IDToName(m_Id); }
		}

		public int value
		{
			get { return GetLayerValueFromID(m_Id); }
		}

		public static SortingLayer[] layers
		{
			get
			{
				SortingLayer[] result = new SortingLayer[s_Names.Length];
				for (int i = 0; i < s_Names.Length; ++i)
				{
					result[i].m_Id = i;
				}
				return result;
			}
		}

		/// <summary>
		/// Id of the named layer, or 0 when there is no such layer.
		/// </summary>
		public static int NameToID(string name)
		{
			int index = Array.IndexOf(s_Names, name);
			return index < 0 ? 0 : index;
		}

		/// <summary>
		/// Name of the layer with this id, or "" when there is no such layer.
		/// </summary>
		public static string IDToName(int id)
		{
			return (0 <= id && id < s_Names.Length) ? s_Names[id] : "";
		}

		public static bool IsValid(int id)
		{
			return 0 <= id && id < s_Names.Length;
		}

		/// <summary>
		/// Position of the layer in the drawing order (0 for the back-most), or 0 when unknown.
		/// </summary>
		public static int GetLayerValueFromID(int id)
		{
			return IsValid(id) ? id : 0;
		}

		public static int GetLayerValueFromName(string name)
		{
			return GetLayerValueFromID(NameToID(name));
		}
	}
}
