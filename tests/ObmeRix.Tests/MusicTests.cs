// Music tests: a stage's StageSystem plays the clips its stage asset names on the music player of the host's stage
// prefab, at master x music: the stage's music and the opening sound on entry, the battle music once the port starts
// the room's battle, and the stage's music again as the result music when the cleared battle ends the stage; a music
// volume turned down in the pause applies to the playing music at once; music played while a fade-out runs is not
// stopped by it. An attack with a weapon core plays the attack sound of the core's kind.
using System.Linq;
using ObmeRix.Audio;
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class MusicTests : EngineTest
	{
		[Fact]
		public void StageMusicGivesWayToTheBattleMusicAndComesBackAtTheEnd()
		{
			AudioSource music = StartWithMusic(StageNames.Stage_01_01);
			Assert.Contains(Object.FindObjectsOfType(typeof(AudioObject)).Cast<AudioObject>(),
				a => a.Source.isPlaying && a.Clip.name == "sfx_scene_opening");
			Frames(80);
			AssertPlays(music, "bgm_chapter1", 0.48f);

			WalkRightTo(5f);
			Press(CommandNames.Interaction);
			Frames(200);
			AssertPlays(music, "bgm_battle", 0.48f);

			foreach (MonsterCharacter monster in Object.FindObjectsOfType(typeof(MonsterCharacter)))
			{
				monster.MyVital.Suicide();
			}
			Frames(200);
			Assert.True(GameApp.data.progress.IsStageEnd);
			AssertPlays(music, "bgm_chapter1", 0.48f);
		}

		[Fact]
		public void MusicVolumeTurnedDownInThePauseAppliesAtOnce()
		{
			AudioSource music = StartWithMusic(StageNames.HankRoom);
			Frames(80);
			AssertPlays(music, "bgm_hankroom", 0.48f);

			// The pause's first choice opens its sound panel; the second row is the music.
			Press(CommandNames.Pause);
			Press(CommandNames.Submit);
			Press(CommandNames.UIDirectionDown);
			Frames(20);
			Press(CommandNames.UIDirectionLeft);
			Assert.Equal(0.5f, GameApp.data.setting.MusicVolume, 3);
			AssertPlays(music, "bgm_hankroom", 0.4f);
		}

		[Fact]
		public void MusicPlayedDuringAFadeOutIsNotStoppedByIt()
		{
			AudioSource music = StartWithMusic(StageNames.HankRoom);
			Frames(80);
			AudioBGMPlayer player = ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).BGMPlayer;
			AudioClip clip = music.clip;

			player.StopFadeOut();
			Frames(30);
			player.PlayFadeIn(clip);
			Frames(240);
			AssertPlays(music, "bgm_hankroom", 0.48f);
		}

		[Fact]
		public void AttackWithAWeaponCorePlaysTheCoresAttackSound()
		{
			BattleScene.Start();
			GameApp.data.core.Add(CoreNames.FrozenWeapon, Grades.Normal);
			Press(CommandNames.Attack);
			Frames(8);
			Assert.Contains(Object.FindObjectsOfType(typeof(AudioObject)).Cast<AudioObject>(),
				a => a.Source.isPlaying && a.Clip.name == "sfx_attack_frozen");
		}

		/// <summary>
		/// The stage started at master 0.8 and music 0.6 (the port unlocked); its music player's source.
		/// </summary>
		private static AudioSource StartWithMusic(StageNames stageName)
		{
			StartStage(stageName, () =>
			{
				GameApp.data.progress.IsBattleReady = true;
				GameApp.data.setting.SetMasterVolume(0.8f);
				GameApp.data.setting.SetMusicVolume(0.6f);
			}, 10);
			return ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).BGMPlayer.Source;
		}

		private static void AssertPlays(AudioSource music, string clipName, float volume)
		{
			Assert.True(music.isPlaying);
			Assert.Equal(clipName, music.clip.name);
			Assert.Equal(volume, music.volume, 3);
		}
	}
}
