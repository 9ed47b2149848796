/*
 * Maps a string ID to its Korean text: GetKey returns ID, GetString returns the Korean text,
 * ParseData changes nothing, and Clone copies both fields.
 */
using Sirenix.OdinInspector;
using System;

namespace ObmeRix.Data {

	/// <summary>
	/// 히트마크 문자열 데이터
	/// </summary>
	[Serializable]
	public class HitmarkStringData : IData<string> {

		public string ID;
		public string Korean;

		public string GetKey() {
			return ID;
		}

		public void ParseData() {
			return;
		}

		public string GetString() {
			return Korean;
		}

		public HitmarkStringData Clone() {
			HitmarkStringData clone = new HitmarkStringData() {
				ID = ID,
				Korean = Korean,
			};

			return clone;
		}
	}
}
