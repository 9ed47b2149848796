// Sound: the player's attack plays its hitmark's SFX (a blank clip the host registered under the audio asset's path)
// through AudioManager on a pooled AudioObject, at the volume the settings give (master x SFX), and the object goes
// back to the pool when the clip ends. A menu's move, choice, purchase and refusal each play their UI clip.
using System.Collections.Generic;
using System.Linq;
using ObmeRix.Audio;
using ObmeRix.UI;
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

		[Fact]
		public void MenuMoveChoicePurchaseAndRefusalPlayTheirClips()
		{
			var played = new HashSet<string>();
			string log = Logged(() =>
			{
				MenuTests.Start(GameMainScene.SCENE_NAME);
				GameApp.data.weapon.SetWeaponExceptChangeScene(WeaponNames.Katana);
				GameApp.data.currency.Add(CurrencyNames.Chip, 100);
				// The weapon passive dialog, as the armory locker opens it: the first passive, not bought, is refused
				// as it opens; down and right to the second's price, whose purchase equips it.
				XDialog dialog = DialogManager.Get(DialogNames.SelectWeaponPassive);
				dialog.Open();
				dialog.Setup(null);
				played.UnionWith(Playing());
				foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Space })
				{
					MenuTests.Press(key);
					played.UnionWith(Playing());
				}
			});

			Assert.Superset(new HashSet<string> { "ui_error", "ui_move", "ui_purchase", "ui_select" }, played);
			Assert.DoesNotContain("Failed to load audio asset", log);
		}

		/// <summary>
		/// The clips being played.
		/// </summary>
		private static string[] Playing()
		{
			return Object.FindObjectsOfType(typeof(AudioObject)).Cast<AudioObject>().Where(a => a.Source.isPlaying)
				.Select(a => a.Clip.name).ToArray();
		}
	}
}
