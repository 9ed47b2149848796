// Stand-in for Unity's LayerMask (UnityEngine): a 32-bit mask of layers, convertible to and from int,
// with the project's layer table (Unity's built-in layers 0-5 plus the game's layers of GameLayer).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// Unity's built-in layers, then the project's own (numbers as in ObmeRix.GameLayer).
		private static readonly string[] s_LayerNames = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Collision", "", "NPC", "Player", "Monster", "Projectile", "MapObject", "DropObject",
			"Detectable", "Attackable", "Breakable", "", "Background4", "Background3", "Background2", "Background1",
			"Foreground2", "Foreground1", "Summon", "", "", "", "", ""
		};

		[SerializeField]
		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= s_LayerNames.Length)
			{
				return "";
			}
			return s_LayerNames[layer];
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			for (int i = 0; i < s_LayerNames.Length; i++)
			{
				if (s_LayerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
			{
				throw new ArgumentNullException("layerNames");
			}
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
