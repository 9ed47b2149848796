using UnityEngine;

namespace ObmeRix.UI
{
	/// <summary>
	/// UIFollowText
	///
	/// 월드 Position에서 따라다니는 UI를 세팅하기 위한 컴포넌트 오브젝트
	/// </summary>
	public class UIFollowText : XBehaviour
	{
		public UIFollowObject Follow;
		public UCBaseText Text;

		public void SetFollowTarget(Transform target)
		{
			// Follow must be assigned; there is no null check here.
			Follow.Setup(target);
		}

		public void SetText(string text)
		{
			if (Text != null)
			{
				Text.SetText(text);
			}
		}
	}
}
