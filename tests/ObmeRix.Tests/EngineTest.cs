// Base of the tests that run the game on the Unity stand-in: each test starts from an empty engine
// and keeps the save and the settings in a temporary folder of its own.
using System;
using System.IO;
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix.Tests
{
	public abstract class EngineTest : IDisposable
	{
		protected readonly string DataPath;

		/// <summary>
		/// The game keeps the stage assets it read first for the whole process, with the stage prefabs and the clips
		/// they named then, so the host's stage prefabs and clips are registered before any test starts the game.
		/// </summary>
		static EngineTest()
		{
			Sounds.Register();
			Stages.Register();
		}

		protected EngineTest()
		{
			EngineLoop.Reset();
			// The game draws criticals, drops, rewards and patrol points at random: each test draws the same sequence.
			UnityEngine.Random.InitState(12345);

			DataPath = Path.Combine(Path.GetTempPath(), "obmerix-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("OBMERIX_DATA_PATH", DataPath);
		}

		/// <summary>
		/// What the game logs (the stand-in's Debug writes to the console) while the play runs.
		/// </summary>
		protected static string Logged(Action play)
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				play();
			}
			finally
			{
				Console.SetOut(console);
			}
			return log.ToString();
		}

		/// <summary>
		/// Besides the engine, the game's own static state that outlives a scene is put back: a stage that ended leaves
		/// the player invulnerable, doors and dialogs leave the character input locked and a dialog marked open.
		/// </summary>
		public virtual void Dispose()
		{
			EngineLoop.Reset();
			GameOption.SetPlayerInvulnerability(false);
			GameOption.ClearCharacterInput();
			DialogManager.OpenedDialog = null;
			Environment.SetEnvironmentVariable("OBMERIX_DATA_PATH", null);
			if (Directory.Exists(DataPath))
			{
				Directory.Delete(DataPath, true);
			}
		}
	}
}
