// The host's part for the flashing monster: in Unity a monster prefab (editor asset) with its behaviour tree.
// Prefabs.Register calls RegisterFlashingMonster.
//
// Built: the monster Stalker (a monster as Prefabs builds them), which flashes (moves at once) to a point of its
// flash system's position group when it has a live target out of its attack's reach and its flash is possible
// (CheckFlashPossible, then ActionFlash; else it chases as the ground monster does). Its flash system
// (MonsterFlashSystem, wired to the character) has one position group of local points beside it and one flash info;
// its animator has the Flash trigger and state, the controller's transition into that state on the trigger
// (TriggerTransition) and the clip's event that flashes; leaving the state starts the flash cooldown.
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class Prefabs
	{
		// The points the stalker flashes to, beside where it stands.
		private static readonly Vector3[] FlashPoints = new Vector3[] { new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 0f) };

		internal static void RegisterFlashingMonster()
		{
			GameObject root = CreateMonster("Stalker", CharacterNames.Stalker, 60, WeaponNames.WeaponStalker,
				HitmarkNames.StalkerAttack);
			MonsterCharacter character = root.GetComponent<MonsterCharacter>();
			character.behaviourTree.behaviour = CreateFlashingMonsterTree();

			MonsterFlashSystem flash = root.AddComponent<MonsterFlashSystem>();
			flash.Owner = character;
			PositionGroup points = CreateChild(root, "FlashPoints", root.layer).AddComponent<PositionGroup>();
			// As the editor bakes the group's points: their local positions, and their world ones with the prefab
			// at the origin.
			points.UseLocalPosition = true;
			points.UseShuffle = true;
			points.LocalPositions = FlashPoints;
			points.WorldPositions = FlashPoints;
			flash.PositionGroups = new PositionGroup[] { points };
			flash.FlashInfos = new XFlashByPattern[] { new XFlashByPattern() };
			flash.FlashOrder = new Order();
			character.monsterFlashSystem = flash;

			character.characterAnimator.UseFlashAnimation = true;
			AddTriggerState(character, "Flash", 0.4f, 0.5f, "CallFlashAnimationEvent");
			RegisterPrefab(root);
		}

		/// <summary>
		/// The flashing monster's tree: the ground monster's, where a target out of reach is first flashed at
		/// when the flash is possible, else chased.
		/// </summary>
		private static BehaviourTree CreateFlashingMonsterTree()
		{
			BTNode target = CreateTargetBranch(new Selector(
				new Sequencer(new ConditionNode(new CheckFlashPossible()), new ActionNode(new ActionFlash())),
				new Sequencer(new ConditionNode(new CheckChaseGround()), new ActionNode(new ActionChaseGround()))));
			BehaviourTree tree = new BehaviourTree(new Selector(target, new ActionNode(new ActionResetCommand())));
			tree.name = "FlashingMonster";
			return tree;
		}
	}
}
