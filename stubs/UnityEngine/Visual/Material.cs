// Plain stand-in for Unity's Material (UnityEngine): a shader plus named float/colour/float-array
// properties and keywords, kept as set (the game reads none back). new Material(Material) and Instantiate
// copy them. The property tables are never changed in place (a Set that changes a value replaces the
// table), so a copy made by Instantiate's plain clone does not share later changes with its original.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Shader m_Shader;
		private int m_RenderQueue = 2000;
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, float[]> m_FloatArrays = new Dictionary<string, float[]>();
		private HashSet<string> m_Keywords = new HashSet<string>();

		/// <summary>
		/// The Renderer that made this material as its own copy through Renderer.material.
		/// </summary>
		internal Renderer m_InstanceOwner;

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			m_RenderQueue = source.m_RenderQueue;
			m_Floats = source.m_Floats;
			m_Colors = source.m_Colors;
			m_FloatArrays = source.m_FloatArrays;
			m_Keywords = source.m_Keywords;
			name = source.name;
		}

		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		public int renderQueue
		{
			get { return m_RenderQueue; }
			set { m_RenderQueue = value; }
		}

		public void SetFloat(string name, float value)
		{
			float old;
			if (m_Floats.TryGetValue(name, out old) && old == value)
			{
				return;
			}
			Dictionary<string, float> floats = new Dictionary<string, float>(m_Floats);
			floats[name] = value;
			m_Floats = floats;
		}

		/// <summary>
		/// Ints are kept as floats, as Unity does.
		/// </summary>
		public void SetInt(string name, int value)
		{
			SetFloat(name, value);
		}

		public void SetColor(string name, Color value)
		{
			Color old;
			if (m_Colors.TryGetValue(name, out old) && old.Equals(value))
			{
				return;
			}
			Dictionary<string, Color> colors = new Dictionary<string, Color>(m_Colors);
			colors[name] = value;
			m_Colors = colors;
		}

		/// <summary>
		/// Stores a copy of the values.
		/// </summary>
		public void SetFloatArray(string name, float[] values)
		{
			Dictionary<string, float[]> arrays = new Dictionary<string, float[]>(m_FloatArrays);
			arrays[name] = (float[])values.Clone();
			m_FloatArrays = arrays;
		}

		public void EnableKeyword(string keyword)
		{
			if (!m_Keywords.Contains(keyword))
			{
				HashSet<string> keywords = new HashSet<string>(m_Keywords);
				keywords.Add(keyword);
				m_Keywords = keywords;
			}
		}

		public void DisableKeyword(string keyword)
		{
			if (m_Keywords.Contains(keyword))
			{
				HashSet<string> keywords = new HashSet<string>(m_Keywords);
				keywords.Remove(keyword);
				m_Keywords = keywords;
			}
		}
	}
}
