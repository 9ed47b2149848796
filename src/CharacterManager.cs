/*
 * Keeps the list of live characters, moves them each physics step and answers queries that pick
 * characters by type, damageability and position. Characters join and leave through Add and
 * Remove. The static Instance points at the manager most recently set up by OnInit, and the player
 * is stored apart in a static property. List order matters: FixedUpdate moves characters in that
 * order, and the Find methods return the first match. RefreshSortingOrder reorders the list in
 * place before turning each position into a render sorting order.
 */
using System.Collections.Generic;
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
	/// <summary> 캐릭터들(주인공, Mob, NPC)을 관리하는 매니저클래스 </summary>
	public class CharacterManager : XBehaviour
	{
		public static CharacterManager Instance;

		/// <summary>
		/// Set and reset only through the two methods below; Clear does not reset it.
		/// </summary>
		public static PlayerCharacter playerCharacter { get; private set; }

		public static void SetPlayerCharacter(PlayerCharacter player)
		{
			playerCharacter = player;
		}

		public static void ResetPlayerCharacter()
		{
			playerCharacter = null;
		}

		/// <summary> Character 모음 </summary>
		public List<Character> m_characters = new List<Character>();


		public int CharacterCount => m_characters.Count;


		protected override void OnInit()
		{
			base.OnInit();
			// The most recently initialized manager replaces any earlier one.
			Instance = this;
		}

		private void FixedUpdate()
		{
			if (m_characters != null && m_characters.Count > 0)
			{
				for (int i = 0; i < m_characters.Count; i++)
				{
					// Called once per registered character per physics step, in list order.
					m_characters[i].Move();
				}
			}
		}

		public void Add(Character character)
		{
			// Duplicates are ignored, so a character is moved at most once per step.
			if (!m_characters.Contains(character))
			{
				m_characters.Add(character);
				LogInfo("매니저에 캐릭터를 추가합니다. {0}, Count:{1}", character.GetHierarchyPath(), CharacterCount);
			}
		}

		public void Remove(Character character)
		{
			if (m_characters.Contains(character))
			{
				m_characters.Remove(character);
				LogInfo("매니저에 캐릭터를 삭제합니다. {0}, Count:{1}", character.GetHierarchyPath(), CharacterCount);
			}
		}

		public void Clear()
		{
			LogInfo("매니저에 캐릭터를 모두 초기화합니다. Count:{0}", CharacterCount);
			m_characters.Clear();
		}

		public void RefreshSortingOrder()
		{
			if (m_characters != null)
			{
				// 거리순으로 정렬한다. (Sorting order 처리용)
				m_characters.SortMonsterByDistanceFromGround();

				// 캐릭터의 순서대로 Order를 설정한다.
				for (int i = 0; i < m_characters.Count; ++i)
				{
					// After sorting, list position i becomes the sorting order, so the third
					// character gets order 2. The sort also changes the order that later
					// FixedUpdate and Find calls see.
					m_characters[i].characterRenderer.SetSortingOrder(i);
				}
			}
		}

		/// <summary> 생성된 Drone을 반환 </summary>
		public Character FindDrone()
		{
			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i].Type == CharacterTypes.Drone)
				{
					return m_characters[i];
				}
			}

			return null;
		}

		/// <summary> 인게임 게임오브젝트의 SID로 찾기 </summary>
		public Character Find(SID sid)
		{
			for (int i = 0; i < m_characters.Count; ++i)
			{
				// Compares with ==, so the SID type's equality decides the match; the first
				// matching character in list order wins.
				if (m_characters[i].SID == sid)
				{
					return m_characters[i];
				}
			}

			return null;
		}

		/// <summary> Collider로 찾기 </summary>
		public Character Find(Collider2D collider)
		{
			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i].CompareCollider(collider))
				{
					return m_characters[i];
				}
			}

			return null;
		}

		/// <summary> 화면(Screen) 범위에 해당 몬스터들 모음 </summary>
		public Character[] FindInArea(Vector3 position, Vector2 boxSize, CharacterTypes characterType)
		{
			List<Character> rets = new List<Character>();
			// Half extents: a box of (4, 2) around (0, 0) accepts x strictly between -2 and 2 and
			// y strictly between -1 and 1. A character exactly on an edge is excluded, only its
			// transform position is tested, and z is ignored.
			float xMax = boxSize.x / 2;
			float yMax = boxSize.y / 2;

			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i] == null)
				{
					continue;
				}

				// A Monster target here also matches Elite, Boss and MidBoss; see
				// CheckEqualCharacterType.
				if (!CheckEqualCharacterType(m_characters[i].Type, characterType))
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckDamagable() == false)
				{
					continue;
				}

				Vector3 mtPos = m_characters[i].transform.position;
				if (position.x + xMax > mtPos.x && position.x - xMax < mtPos.x &&
					position.y + yMax > mtPos.y && position.y - yMax < mtPos.y)
				{
					rets.Add(m_characters[i]);
				}
			}

			return rets.ToArray();
		}

		public Character[] FindInArea(Vector3 position, Vector2 boxSize, List<CharacterTypes> characterTypes)
		{
			List<Character> rets = new List<Character>();
			float xMax = boxSize.x / 2;
			float yMax = boxSize.y / 2;

			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i] == null)
				{
					continue;
				}

				// List overloads test exact membership, so Monster in the list does not pull in
				// Elite, Boss or MidBoss.
				if (!characterTypes.Contains(m_characters[i].Type))
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckDamagable() == false)
				{
					continue;
				}

				Vector3 mtPos = m_characters[i].transform.position;
				if (position.x + xMax > mtPos.x && position.x - xMax < mtPos.x &&
					position.y + yMax > mtPos.y && position.y - yMax < mtPos.y)
				{
					rets.Add(m_characters[i]);
				}
			}

			return rets.ToArray();
		}

		public Character[] FindInArea(Vector3 position, float radius, CharacterTypes characterType)
		{
			List<Character> rets = new List<Character>();

			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i] == null)
				{
					continue;
				}

				if (!CheckEqualCharacterType(m_characters[i].Type, characterType))
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckDamagable() == false)
				{
					continue;
				}

				Vector3 mtPos = m_characters[i].transform.position;
				// Distance includes z and must be strictly less than radius, so a character at
				// distance 5 with radius 5 is left out.
				float distance = Vector3.Distance(mtPos, position);
				if (distance < radius)
				{
					rets.Add(m_characters[i]);
				}
			}

			return rets.ToArray();
		}

		public Character[] FindInArea(Vector3 position, float radius, List<CharacterTypes> characterTypes)
		{
			List<Character> rets = new List<Character>();

			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i] == null)
				{
					continue;
				}

				if (!characterTypes.Contains(m_characters[i].Type))
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckDamagable() == false)
				{
					continue;
				}

				Vector3 mtPos = m_characters[i].transform.position;
				float distance = Vector3.Distance(mtPos, position);
				if (distance < radius)
				{
					rets.Add(m_characters[i]);
				}
			}

			return rets.ToArray();
		}

		public Character[] FindInArea(Vector3 position, Vector2 boxSize, CharacterTypes[] characterTypes)
		{
			List<Character> rets = new List<Character>();

			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i] == null)
				{
					continue;
				}

				if (!CheckEqualCharacterType(m_characters[i].Type, characterTypes))
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckDamagable() == false)
				{
					continue;
				}

				// Array overloads test the character's collider through MyVital rather than its
				// transform point, and they match types exactly.
				if (m_characters[i].MyVital.CheckColliderInArea(position, boxSize))
				{
					rets.Add(m_characters[i]);
				}
			}

			return rets.ToArray();
		}

		public Character[] FindInArea(Vector3 position, float radiusMin, float radius, CharacterTypes[] characterTypes)
		{
			List<Character> rets = new List<Character>();

			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i] == null)
				{
					continue;
				}

				if (!CheckEqualCharacterType(m_characters[i].Type, characterTypes))
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckDamagable() == false)
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckColliderInArea(position, radiusMin, radius))
				{
					rets.Add(m_characters[i]);
				}
			}

			return rets.ToArray();
		}

		/// <summary>
		/// Returns the working List itself rather than an array, unlike the other FindInArea
		/// overloads.
		/// </summary>
		public List<Character> FindInArea(Vector3 position, float radius, CharacterTypes[] characterTypes)
		{
			List<Character> rets = new List<Character>();

			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i] == null)
				{
					continue;
				}

				if (!CheckEqualCharacterType(m_characters[i].Type, characterTypes))
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckDamagable() == false)
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckColliderInArea(position, radius))
				{
					rets.Add(m_characters[i]);
				}
			}

			return rets;
		}

		/// <summary>
		/// Ignores position and returns every damageable character of the type, leaving out flying
		/// ones when asked.
		/// </summary>
		public List<Character> FindInWorld(CharacterTypes characterType, bool isIgnoreAirCharacter)
		{
			List<Character> rets = new List<Character>();

			for (int i = 0; i < m_characters.Count; ++i)
			{
				if (m_characters[i] == null)
				{
					continue;
				}

				if (!CheckEqualCharacterType(m_characters[i].Type, characterType))
				{
					continue;
				}

				if (m_characters[i].MyVital.CheckDamagable() == false)
				{
					continue;
				}

				if (isIgnoreAirCharacter)
				{
					if (m_characters[i].DataCharacter.IsFlying)
					{
						continue;
					}
				}

				rets.Add(m_characters[i]);
			}

			return rets;
		}

		/// <summary>
		/// Matches only the same type, except that a Monster target also accepts Elite, Boss and
		/// MidBoss. A None candidate never matches, even against a None target. For example,
		/// candidate Boss with target Monster gives true, while candidate Monster with target Boss
		/// gives false.
		/// </summary>
		private bool CheckEqualCharacterType(CharacterTypes candidate, CharacterTypes target)
		{
			// MOB 
			if (candidate != CharacterTypes.None)
			{
				if (candidate == target)
				{
					return true;
				}

				if (target == CharacterTypes.Monster)
				{
					if (candidate == CharacterTypes.Elite)
					{
						return true;
					}

					if (candidate == CharacterTypes.Boss)
					{
						return true;
					}

					if (candidate == CharacterTypes.MidBoss)
					{
						return true;
					}
				}
			}

			return false;
		}

		private bool CheckEqualCharacterType(CharacterTypes type, CharacterTypes[] targets)
		{
			// Exact match against any entry. An empty array matches nothing, and unlike the
			// single-type version, None can match if it is listed.
			for (int i = 0; i < targets.Length; i++)
			{
				if (type == targets[i])
				{
					return true;
				}
			}

			return false;
		}


		/// <summary> 통합 콘솔 로그 </summary>
		protected void LogInfo(string format, params object[] args)
		{
			// Tags every message with the Character log category; format and args are passed
			// through unchanged.
			AssetManager.LogInfo(LogInfoTypes.Character, format, args);
		}

		protected void LogWarning(string format, params object[] args)
		{
			AssetManager.LogWarning(LogInfoTypes.Character, format, args);
		}
	}
}
