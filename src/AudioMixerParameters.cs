/*
 * Names three audio mixer parameters: master, music and sound-effect volume.
 */
using UnityEngine;

namespace ObmeRix
{
	public enum AudioMixerParameters
	{
		MasterVolume,
		MusicVolume,
		SFXVolume
	}
}
