using UnityEngine;

namespace ObmeRix
{
	/// <summary> 캔버스 정렬 순서 </summary>
	public enum CanvasOrderNames
	{
		/// <summary>
		/// Values follow member order from None at 0 to Develop at 11.
		/// </summary>
		None = 0,

		/// <summary> 인게임 이펙트 연출 </summary>
		IngameVFX,

		/// <summary> 게임 필드, 인게임 </summary>
		Ingame,

		/// <summary> HUD 화면 </summary>
		HUD,

		/// <summary> 글로벌 및 인 게임 버튼 그리고 화면 </summary>
		Ingame2,
		/// <summary>
		/// Camera is 5, between Ingame2 at 4 and Dialog at 6.
		/// </summary>
		Camera,

		/// <summary> 대화 </summary>
		Dialog,

		/// <summary> 팝업 </summary>
		Popup,
		MessageBox,
		Notice,
		Loading,

		/// <summary> 개발자 전용 </summary>
		Develop,
	}
}
