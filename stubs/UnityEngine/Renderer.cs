// Stand-in for Unity's Renderer: keeps enabled and the material; draws nothing. bounds is the world-space box.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		[System.NonSerialized] private Material m_Instance;

		// Unity copies the shared material for this renderer on first access
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial != m_Instance)
				{
					m_Instance = new Material(sharedMaterial);
					m_Instance.name = sharedMaterial.name + " (Instance)";
					sharedMaterial = m_Instance;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
		{
			Vector3 s = transform.lossyScale;
			Vector3 size = new Vector3(System.Math.Abs(localSize.x * s.x), System.Math.Abs(localSize.y * s.y), System.Math.Abs(localSize.z * s.z));
			return new Bounds(transform.position + transform.rotation * new Vector3(localCenter.x * s.x, localCenter.y * s.y, localCenter.z * s.z), size);
		}
	}
}
