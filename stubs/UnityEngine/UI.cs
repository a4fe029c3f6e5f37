// Stand-in for Unity's UI: Text (changes printed as "[text] OBJNAME: VALUE"), InputField, Image (sprite changes printed as
// "[image] OBJNAME: SPRITE"), RawImage; Canvas, RectTransform.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Text : Graphic
	{
		string m_text = "";
		public Font font;

		public string text
		{
			get { return m_text; }
			set
			{
				string v = value ?? "";
				if (v == m_text) return;
				m_text = v;
				Engine.Print("[text] " + name + ": " + v);
			}
		}
	}

	public class Image : Graphic
	{
		Sprite m_sprite;

		public Sprite sprite
		{
			get { return m_sprite; }
			set
			{
				if (value == m_sprite) return;
				m_sprite = value;
				Engine.Print("[image] " + name + ": " + (value != null ? value.name : ""));
			}
		}
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class InputField : Behaviour
	{
		internal static InputField s_focused;

		public class SubmitEvent : UnityEvent<string> { }

		public string text = "";
		[System.NonSerialized] public SubmitEvent onEndEdit = new SubmitEvent();

		public bool isFocused { get { return s_focused == this; } }
		public void Select() { }
		public void ActivateInputField() { s_focused = this; }
		public void DeactivateInputField() { if (s_focused == this) s_focused = null; }
	}
}

namespace UnityEngine
{
	// A UI element's transform; adding it to a GameObject takes the place of its Transform.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Canvas : Behaviour { }
}
