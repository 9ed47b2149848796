// Plain stand-in for Unity's Shader (UnityEngine): a named shader. Find returns one shared Shader per
// name (every name is known, since the stand-in draws nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		private Shader(string shaderName)
		{
			name = shaderName;
		}

		public static Shader Find(string name)
		{
			if (name == null)
			{
				return null;
			}

			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader(name);
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}
}
