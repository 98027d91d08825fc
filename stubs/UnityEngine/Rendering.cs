// Stand-in for the engine's rendering, camera, physics and audio parts: it keeps their state, draws no picture.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// A blank placeholder with the size the PNG header gives.
		internal static Texture2D FromPng(byte[] png)
		{
			int w = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
			int h = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
			return new Texture2D(w, h);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;
		private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			renderQueue = source.renderQueue;
			textures = new Dictionary<string, Texture>(source.textures);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			if (propertyName == "_MainTex")
				mainTexture = texture;
			else
				textures[propertyName] = texture;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return propertyName == "_Color" ? color : colors.TryGetValue(propertyName, out c) ? c : Color.clear;
		}

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color")
				color = value;
			else
				colors[propertyName] = value;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		/// <summary>
		/// Empty in this stub, as are the two methods below. Unity recomputes normals and bounds
		/// from the vertices.
		/// </summary>
		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
		}

		public void Optimize()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;

		public Mesh sharedMesh
		{
			get { return mesh; }
			set { mesh = value; }
		}

		internal override void CopyFrom(Component source, Dictionary<object, object> map)
		{
			mesh = ((MeshFilter)source).mesh;
		}
	}

	// A renderer shares its materials until the game asks for `material`, which then becomes
	// the object's own copy.
	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material[] shared = new Material[0];
		private bool ownMaterials;

		/// <summary>
		/// True whenever the renderer is enabled and its object is not destroyed, unlike Unity,
		/// where it means some camera currently sees it.
		/// </summary>
		public bool isVisible { get { return enabled && !gameObject.destroyed; } }

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { shared = new[] { value }; ownMaterials = false; }
		}

		public Material[] sharedMaterials
		{
			get { return shared; }
			set { shared = value; ownMaterials = false; }
		}

		public Material material
		{
			get
			{
				if (shared.Length == 0)
					shared = new[] { new Material() };
				MakeOwn();
				return shared[0];
			}
			set { shared = new[] { value }; ownMaterials = false; }
		}

		public Material[] materials
		{
			get { MakeOwn(); return shared; }
			set { shared = value; ownMaterials = false; }
		}

		private void MakeOwn()
		{
			if (ownMaterials)
				return;
			shared = shared.Select(m => ReferenceEquals(m, null) ? null : new Material(m)).ToArray();
			ownMaterials = true;
		}

		internal override void CopyFrom(Component source, Dictionary<object, object> map)
		{
			Renderer r = (Renderer)source;
			enabled = r.enabled;
			shared = r.shared;
			ownMaterials = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time;
		public float startWidth;
	}

	public class Collider : Component
	{
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override void CopyFrom(Component source, Dictionary<object, object> map)
		{
			sharedMesh = ((MeshCollider)source).sharedMesh;
		}

		// The first point where a ray along +z meets this mesh in world space, if any.
		internal bool Hit(Ray ray, out Vector3 point)
		{
			point = Vector3.zero;
			if (ReferenceEquals(sharedMesh, null))
				return false;
			Vector3[] v = sharedMesh.vertices.Select(x => transform.TransformPoint(x)).ToArray();
			int[] t = sharedMesh.triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				if (InTriangle(ray.origin, v[t[i]], v[t[i + 1]], v[t[i + 2]]))
				{
					point = new Vector3(ray.origin.x, ray.origin.y, v[t[i]].z);
					return true;
				}
			}
			return false;
		}

		private static bool InTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
		{
			float d1 = Side(p, a, b), d2 = Side(p, b, c), d3 = Side(p, c, a);
			bool negative = d1 < 0 || d2 < 0 || d3 < 0;
			bool positive = d1 > 0 || d2 > 0 || d3 > 0;
			return !(negative && positive);
		}

		private static float Side(Vector3 p, Vector3 a, Vector3 b)
		{
			return (p.x - b.x) * (a.y - b.y) - (a.x - b.x) * (p.y - b.y);
		}

		// Where on screen a click meets this collider: the middle of its vertices.
		internal Vector3 ScreenCentre(Camera cam)
		{
			Vector3 centre = transform.position;
			if (!ReferenceEquals(sharedMesh, null) && sharedMesh.vertices.Length > 0)
				centre = sharedMesh.vertices.Aggregate(Vector3.zero, (sum, v) => sum + transform.TransformPoint(v)) / sharedMesh.vertices.Length;
			return cam.WorldToScreenPoint(centre);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>
		/// Tests only mesh colliders and ignores the ray's direction and length. It takes the hit's
		/// z from a triangle's first vertex. Unity casts along the direction against every collider
		/// type and reports the exact surface point.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float nearest = float.MaxValue;
			foreach (GameObject go in EngineLoop.objects.ToArray())
			{
				if (go.destroyed)
					continue;
				foreach (MeshCollider mc in go.components.OfType<MeshCollider>())
				{
					Vector3 point;
					if (!mc.destroyed && mc.Hit(ray, out point) && point.z - ray.origin.z < nearest)
					{
						nearest = point.z - ray.origin.z;
						hitInfo = new RaycastHit { collider = mc, point = point };
						found = true;
					}
				}
			}
			return found;
		}
	}

	// An orthographic camera: orthographicSize is half the screen's height in world units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				Camera[] cams = FindObjectsOfType(typeof(Camera)) as Camera[];
				// Falls back to any camera when none is tagged MainCamera, where Unity returns
				// null.
				return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
			}
		}

		public static Camera mainCamera { get { return main; } }

		private float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(cam.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel, cam.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel, cam.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width * 0.5f, (position.y - cam.y) / UnitsPerPixel + Screen.height * 0.5f, position.z - cam.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(position);
			origin.z = transform.position.z;
			return new Ray(origin, Vector3.forward);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		internal AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	// Plays nothing: it tells the start which clip starts and keeps time for isPlaying.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		private float playStart = -1f;

		public bool isPlaying
		{
			get { return playStart >= 0 && !ReferenceEquals(clip, null) && Time.time < playStart + clip.length; }
		}

		public void Play()
		{
			playStart = Time.time;
			if (!ReferenceEquals(clip, null) && EngineLoop.clipStarted != null)
				EngineLoop.clipStarted(this, clip, false);
		}

		public void Stop()
		{
			playStart = -1f;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (!ReferenceEquals(oneShot, null) && EngineLoop.clipStarted != null)
				EngineLoop.clipStarted(this, oneShot, true);
		}
	}
}
