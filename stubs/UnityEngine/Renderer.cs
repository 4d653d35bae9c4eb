// Stand-in for the Unity engine (not rebuilt): renderers, materials, shaders, textures and meshes — plain
// holders; nothing is drawn.
namespace UnityEngine
{
	/// <summary>
	/// Only holds the values set on it; nothing is drawn, and Blit and CombineMeshes do nothing,
	/// unlike Unity.
	/// </summary>
	public class Renderer : Component
	{
		private Material[] mats;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public int lightmapIndex { get; set; } = -1;

		public Material material
		{
			get
			{
				if (mats == null || mats.Length == 0) mats = new[] { new Material() };
				return mats[0];
			}
			set
			{
				if (mats == null || mats.Length == 0) mats = new[] { value };
				else mats[0] = value;
			}
		}

		public Material[] materials
		{
			get { return mats == null ? new[] { material } : (Material[])mats.Clone(); }
			set { mats = value == null ? null : (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; }
	}

	public class Material : Object
	{
		internal Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
	}

	public class Shader : Object
	{
		internal Shader() { }

		/// <summary>
		/// Any name gives a new shader here, while Unity gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }

		public bool isSupported { get { return true; } }
	}

	public class Texture : Object
	{
		internal Texture() { }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
	}

	public class RenderTexture : Texture
	{
		internal RenderTexture() { }
	}

	public class Mesh : Object
	{
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) { }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
