// Stand-in for Unity's engine: art and data assets (blank placeholders here): Texture, Sprite, Material, Shader, Mesh, Font, TextAsset.
namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object { }

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;
		public Shader shader;
		public int renderQueue = 2000;
		System.Collections.Generic.Dictionary<string, Color> m_colors = new System.Collections.Generic.Dictionary<string, Color>();

		// Blank materials use a shader with a main colour "_Color"; other colours exist once set.
		public bool HasProperty(string name) { return name == "_Color" || m_colors.ContainsKey(name); }
		public void SetColor(string name, Color value)
		{
			if (name == "_Color") color = value;
			else m_colors[name] = value;
		}

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_colors = new System.Collections.Generic.Dictionary<string, Color>(source.m_colors);
		}
	}

	public class Mesh : Object { }

	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text = "";
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
	}
}
