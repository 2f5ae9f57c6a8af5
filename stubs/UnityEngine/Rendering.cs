// Stand-in for Unity rendering: Camera maths, Renderer/Material/Texture state, Shader, ParticleSystem and Gizmos; nothing is drawn.

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private const float Near = 0.3f;

		public float fieldOfView { get; set; } = 60f;

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public int cullingMask { get; set; } = -1;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.components)
				{
					Camera cam = c as Camera;
					if ((object)cam != null && !cam.destroyed && cam.enabled && cam.owner.activeInHierarchy && cam.owner.tag == "MainCamera")
					{
						return cam;
					}
				}
				return null;
			}
		}

		public float pixelHeight
		{
			get { return Screen.height; }
		}

		private float Aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// Camera-local point for a screen position at depth z (perspective frustum or orthographic box).
		private Vector3 LocalPoint(Vector3 screen, float z)
		{
			float nx = 2f * screen.x / Screen.width - 1f;
			float ny = 2f * screen.y / Screen.height - 1f;
			float half = orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector3(nx * half * Aspect, ny * half, z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			Vector3 origin = t.position + t.rotation * LocalPoint(position, Near);
			return new Ray(origin, orthographic ? t.forward : origin - t.position);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * LocalPoint(position, position.z);
		}

		// Only handed to Shader.SetGlobalMatrix, which draws nothing.
		public Matrix4x4 projectionMatrix
		{
			// Always identity here, unlike Unity, which builds the projection from field of view,
			// aspect and clip planes.
			get { return Matrix4x4.identity; }
		}

		public Matrix4x4 worldToCameraMatrix
		{
			// Also identity, unlike Unity, which gives the inverse of the camera transform with z
			// flipped.
			get { return Matrix4x4.identity; }
		}
	}

	public class Renderer : Component
	{
		private Material shared;
		private bool instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return shared; }
			set
			{
				shared = value;
				instanced = false;
			}
		}

		// Like Unity: the first read makes a copy of the shared material owned by this renderer.
		public Material material
		{
			get
			{
				if (!instanced && (object)shared != null)
				{
					shared = new Material(shared);
					instanced = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}

		internal Material(Material source)
		{
			name = source.name + " (Instance)";
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public Texture mainTexture { get; set; }

		public Vector2 mainTextureOffset { get; set; }

		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public void SetFloat(string propertyName, float value)
		{
		}
	}

	public static class Shader
	{
		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat)
		{
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
		}

		public static void SetGlobalVector(string propertyName, Vector4 vec)
		{
		}

		public static void WarmupAllShaders()
		{
		}
	}

	public class Texture : Object
	{
		private const int Size = 256;

		public Texture(string name)
		{
			this.name = name;
		}

		public Vector2 texelSize
		{
			// Every texture counts as 256 by 256 here, unlike Unity, which gives one over the
			// texture's own width and height.
			get { return new Vector2(1f / Size, 1f / Size); }
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
		}
	}
}
