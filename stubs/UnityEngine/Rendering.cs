// Stand-in for Unity's engine: renderers, lights and cameras (state kept, nothing drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_materials = new Material[0];

		// Each renderer's materials; the getter hands out a copy of the array, as Unity does.
		public Material[] materials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				if (m_materials.Length == 0) m_materials = new Material[] { new Material() };
				return m_materials[0];
			}
			set
			{
				if (m_materials.Length == 0) m_materials = new Material[1];
				m_materials[0] = value;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public void Clear() { }
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class Camera : Behaviour { }
}
