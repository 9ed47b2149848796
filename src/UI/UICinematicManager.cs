/*
 * Each Awake overwrites the static Instance, so the last one woken wins. Unset Fade and LetterBox
 * are filled from the first matching child.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UICinematicManager : MonoBehaviour
	{
		public static UICinematicManager Instance;

		public UICinematicFade Fade;

		public UICinematicsLetterBox LetterBox;

		private void Awake()
		{
			Instance = this;
			if (Fade == null)
			{
				Fade = GetComponentInChildren<UICinematicFade>();
			}
			if (LetterBox == null)
			{
				LetterBox = GetComponentInChildren<UICinematicsLetterBox>();
			}
		}
	}
}
