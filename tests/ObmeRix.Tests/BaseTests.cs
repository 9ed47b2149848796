// Tests of the game's base behaviour (XBehaviour) on the Unity stand-in: the engine messages run a
// game class's OnInit, OnStart and RegisterGlobalEvent / UnregisterGlobalEvent, and its timers.
using ObmeRix.Data;
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class BaseTests : EngineTest
	{
		[Fact]
		public void LockedDoorRunsItsStepsFromTheEngineMessages()
		{
			JsonDataManager.Load();
			GameApp.LoadGameData();

			GameObject doorObject = new GameObject("LockedDoor");
			BoxCollider2D doorCollider = doorObject.AddComponent<BoxCollider2D>();
			LockedDoor door = doorObject.AddComponent<LockedDoor>();
			door.DefaultLocked = true;
			int operateCount = 0;
			door.OnOperateCallback = new XEvent();
			door.OnOperateCallback.AddListener(() => operateCount++);

			// OnStart locks the door, as DefaultLocked asks.
			EngineLoop.Frame();
			Assert.True(door.IsLocked);

			// The stage starts with its reward taken: the door's STAGE_STARTED handler unlocks and opens it.
			GameApp.data.progress.OnGetReward();
			GlobalEvent.Send(GlobalEventType.STAGE_STARTED);
			Assert.False(door.IsLocked);
			Assert.Equal(1, operateCount);

			// The end of the open animation turns off the collider that OnInit found.
			door.OnAnimatorOperateStateExit();
			Assert.False(doorCollider.enabled);

			// Inactive, the door does not hear the next stage start.
			doorObject.SetActive(false);
			GameApp.data.progress.IsGetReward = false;
			GlobalEvent.Send(GlobalEventType.STAGE_STARTED);
			Assert.False(door.IsLocked);

			// Active again, OnStart does not run a second time, and the door listens again.
			doorObject.SetActive(true);
			EngineLoop.Frame();
			Assert.False(door.IsLocked);
			GlobalEvent.Send(GlobalEventType.STAGE_STARTED);
			Assert.True(door.IsLocked);
		}

		[Fact]
		public void ObjectBuiltInactiveListensOnceItIsActive()
		{
			// Scenes build their objects inactive, set the fields, then activate them.
			GameObject receiverObject = new GameObject("MissionReceiver");
			receiverObject.SetActive(false);
			MissionReceiver receiver = receiverObject.AddComponent<MissionReceiver>();
			receiver.MissionName = BattleMissions.LockedDoor;
			int successCount = 0;
			receiver.OnSuccessCallback = new XEvent();
			receiver.OnSuccessCallback.AddListener(() => successCount++);

			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.LockedDoor);
			Assert.Equal(0, successCount);

			// Each activation registers once and each deactivation unregisters: one call per event.
			receiverObject.SetActive(true);
			receiverObject.SetActive(false);
			receiverObject.SetActive(true);
			GlobalEvent<BattleMissions>.Send(GlobalEventType.UI_MISSION_SUCCESS, BattleMissions.LockedDoor);
			Assert.Equal(1, successCount);
		}

		[Fact]
		public void DelayedCallbackWaitsForGameTime()
		{
			BattleSequence sequence = new GameObject("BattleSequence").AddComponent<BattleSequence>();
			sequence.DelayTimeStartBattleCallback = 0.5f;
			int startCount = 0;
			sequence.OnStartBattleCallback = new SequenceEvent();
			sequence.OnStartBattleCallback.AddListener(() => startCount++);

			sequence.CallStartSequenceCallback();

			// CoroutineNextTimer counts scaled time: a paused game (timeScale 0) does not bring it closer.
			Time.timeScale = 0.0f;
			RunFrames(60);
			Time.timeScale = 1.0f;
			RunFrames(25);
			Assert.Equal(0, startCount);

			RunFrames(10);
			Assert.Equal(1, startCount);
		}

		private static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Frame();
			}
		}
	}
}
