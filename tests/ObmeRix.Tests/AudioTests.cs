// Sound: the player's attack plays its hitmark's SFX (a blank clip the host registered under the audio asset's path)
// through AudioManager on a pooled AudioObject, at the volume the settings give (master x SFX), and the object goes
// back to the pool when the clip ends.
using System.Linq;
using ObmeRix.Audio;
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class AudioTests : EngineTest
	{
		[Fact]
		public void AttackPlaysItsSfxAtTheSettingsVolumeAndTheObjectReturnsToThePool()
		{
			BattleScene.Start();
			GameApp.data.setting.SetMasterVolume(0.8f);
			GameApp.data.setting.SetSFXVolume(0.5f);

			Input.SetKey(KeyOf(CommandNames.Attack), true);
			Frames(2);
			Input.SetKey(KeyOf(CommandNames.Attack), false);
			Frames(10);

			AudioObject sound = Object.FindObjectsOfType(typeof(AudioObject)).Cast<AudioObject>().FirstOrDefault(a => a.Source.isPlaying && a.Clip.name == "sfx_attack");
			Assert.NotNull(sound);
			Assert.Equal(0.4f, sound.Source.volume, 3);

			for (int i = 0; i < 40 && sound.gameObject.activeSelf; i++)
			{
				Frames(1);
			}
			Assert.False(sound.gameObject.activeSelf, "the object went back to the pool when the clip ended");
		}
	}
}
