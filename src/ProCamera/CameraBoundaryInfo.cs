/*
 * Holds four optional camera limits, each value paired with its own Use flag, plus a master
 * UseCameraBoundaries switch; all start off and zero.
 */
namespace ObmeRix.ProCamera
{
	using System;
	using UnityEngine;

	[Serializable]
	public class CameraBoundaryInfo
	{
		public bool UseCameraBoundaries = false;
		public bool UseTopBoundary = false;
		public float TopBoundary = 0;
		public bool UseBottomBoundary = false;
		public float BottomBoundary = 0;
		public bool UseLeftBoundary = false;
		public float LeftBoundary = 0;
		public bool UseRightBoundary = false;
		public float RightBoundary = 0;
	}
}
