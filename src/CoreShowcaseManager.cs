/*
 * Assigns core types to a set of XCoreShowcase pedestals and runs each one's core-selection flow.
 * SpawnAllShowcases shuffles CandidateCoreTypes, hands element i to showcase i through Setup, then
 * spawns every showcase. Each showcase keeps its own type when UseFixedCoreType is set and
 * precomputes its candidate TIDs, either upgrade candidates or CoreCandidateCount regular ones.
 * Operating a showcase plays the select pose, opens the SelectCore dialog after one second, and on
 * close plays the gain effect and broadcasts CORE_SHOWCASE_OPERATED.
 */
using ObmeRix.Data;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
	public class CoreShowcaseManager : XBehaviour
	{
		/// <summary>
		/// => { CoreTypes.Electric, CoreTypes.Ignition, CoreTypes.Frozen, CoreTypes.Toughness };
		/// </summary>
		public CoreTypes[] CandidateCoreTypes = new CoreTypes[]
		{
			CoreTypes.Electric,
			CoreTypes.Ignition,
			CoreTypes.Frozen,
			CoreTypes.Toughness
		};

		public XCoreShowcase[] Showcases;

		/// <summary>
		/// Sized to Showcases.Length by PickCandidatesCoreTypes, which must run before
		/// SetupAllShowcases.
		/// </summary>
		private CoreTypes[] m_picekdCandidateTypes;

		/// <summary>
		/// The order matters: types are picked, then given to the showcases, and only then are the
		/// showcases spawned.
		/// </summary>
		public void SpawnAllShowcases()
		{
			PickCandidatesCoreTypes();
			SetupAllShowcases();

			for (int i = 0; i < Showcases.Length; i++)
			{
				Showcases[i].Spawn();
			}
		}

		private void SetupAllShowcases()
		{
			for (int i = 0; i < Showcases.Length; i++)
			{
				// Skips showcases that have no picked type.
				if (m_picekdCandidateTypes.Length > i)
				{
					Showcases[i].Setup(m_picekdCandidateTypes[i]);
				}
			}
		}

		private void PickCandidatesCoreTypes()
		{
			if (Showcases == null)
			{
				return;
			}

			// Example: with four candidate types and three showcases, each showcase gets one
			// element of the shuffled deck; with five showcases the fifth entry is not filled and
			// keeps the enum's default value.
			var coreCandidateCount = Showcases.Length;
			var typesDeck = new Deck<CoreTypes>();
			typesDeck.Set(CandidateCoreTypes);
			typesDeck.Shuffle();
			m_picekdCandidateTypes = new CoreTypes[coreCandidateCount];
			for (int i = 0; i < coreCandidateCount; i++)
			{
				if (typesDeck.Count > i)
				{
					m_picekdCandidateTypes[i] = typesDeck.Get(i);
				}
			}
		}
	}
	public class XCoreShowcase : MapObject
	{
		public CoreShowcaseManager Manager;
		public bool UsePickCoreCandidatesForUpgrade;
		public int CoreCandidateCount;

		/// <summary>
		/// 고정 코어 속성 사용 여부
		/// </summary>
		public bool UseFixedCoreType;

		public CoreTypes CoreType;

		private int[] m_pickedCandidateTIDs;

		private const float DELAY_TIME_TO_OPEN_DIALOG = 1f;

		public void Setup(CoreTypes coreType)
		{
			// A fixed showcase ignores the type it is given but still picks candidates for its own
			// CoreType.
			if (!UseFixedCoreType)
			{
				CoreType = coreType;
			}
			PickCandidatesCoreTID();
		}

		private void PickCandidatesCoreTID()
		{
			// Upgrade mode uses upgrade candidates for the core type and ignores
			// CoreCandidateCount.
			if (UsePickCoreCandidatesForUpgrade)
			{
				m_pickedCandidateTIDs = CoreEx.PickUpgradeCoreCandidates(CoreType);
				return;
			}

			m_pickedCandidateTIDs = CoreEx.PickCoreCandidates(CoreType, CoreCandidateCount);
		}

		/// <summary>
		/// The flag blocks re-entry during the one-second wait before the dialog opens.
		/// </summary>
		public override void Operate()
		{
			if (m_isOperated)
			{
				return;
			}

			base.Operate();

			m_isOperated = true;

			PlaySelectCoreAnimation();

			CoroutineNextTimer(DELAY_TIME_TO_OPEN_DIALOG, OpenDialog);
		}

		private void OpenDialog()
		{
			XDialog xdialog = DialogManager.Get(DialogNames.SelectCore);
			if (xdialog != null)
			{
				object[] parameters = new object[]
				{
					CoreType,
					m_pickedCandidateTIDs
				};

				xdialog.Open();
				xdialog.Setup(parameters);
				xdialog.SetClosedCallback(OnClosedDialog);
			}
		}

		protected void OnClosedDialog()
		{
			// The core type is not cleared here; only the shared Operated path from the base class
			// runs.
			m_isOperated = true;
			DespawnSensorInteractions();

			PlayGainCoreAnimation();
			Operated();
			GlobalEvent.Send(GlobalEventType.CORE_SHOWCASE_OPERATED);
		}

		private void PlaySelectCoreAnimation()
		{
			// 플레이어 상태 애니메이션 갱신
			if (CharacterManager.playerCharacter != null)
			{
				CharacterManager.playerCharacter.PlayerAnimator.SelectCoreAnimation();
			}
		}

		private void PlayGainCoreAnimation()
		{
			// 플레이어 상태 애니메이션 갱신
			if (CharacterManager.playerCharacter != null)
			{
				CharacterManager.playerCharacter.PlayerAnimator.GainCoreAnimation();

				// The FX index is the core type's integer code minus one.
				int index = CoreType.Enum32ToInt() - 1;
				CharacterManager.playerCharacter.FXController.SpawnFXWithIndex(CharacterFXTypes.GetCore, index);
			}
		}
	}
}
