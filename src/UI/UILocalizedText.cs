using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
	/// <summary>
	/// UILocalizedText
	///
	/// Text에 StringKey를 넣어 StringData를 로딩해온다.
	/// StringKey값은 StringDataTable에 정의해야 한다.
	/// </summary>
	public class UILocalizedText : UCBaseText
	{
	}
}
