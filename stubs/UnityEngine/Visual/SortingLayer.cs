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
	}
}
