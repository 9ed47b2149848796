// Stand-in for Unity's TextAsset (UnityEngine): the text of a file loaded through Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text
		{
			get
			{
				// A UTF-8 byte order mark is not part of the text.
				if (m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF)
					return Encoding.UTF8.GetString(m_Bytes, 3, m_Bytes.Length - 3);
				return Encoding.UTF8.GetString(m_Bytes);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
