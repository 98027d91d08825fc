// Stand-in for the engine's object model (Object, GameObject, Component, Transform, MonoBehaviour): only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public class Object
	{
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		internal virtual Object CloneAsset()
		{
			// Hands back the same object, so Instantiate of anything that is neither a GameObject
			// nor a Component makes no copy in this stub. Unity returns a new instance.
			return this;
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (!ReferenceEquals(go, null))
				return go.Clone(go.transform.position);
			Component c = original as Component;
			if (!ReferenceEquals(c, null))
			{
				GameObject clone = c.gameObject.Clone(c.transform.position);
				return clone.components[c.gameObject.components.IndexOf(c)];
			}
			return original.CloneAsset();
		}

		/// <summary>
		/// The rotation argument is ignored in this stub, while Unity applies it to the new object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject;
			if (!ReferenceEquals(go, null))
				return go.Clone(position);
			Object o = Instantiate(original);
			Component c = o as Component;
			if (!ReferenceEquals(c, null))
				c.transform.position = position;
			return o;
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				EngineLoop.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				go.DestroyNow();
				return;
			}
			Component c = obj as Component;
			if (!ReferenceEquals(c, null))
			{
				c.DestroyNow();
				c.gameObject.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject;
			if (ReferenceEquals(go, null) && obj is Component)
				go = ((Component)obj).gameObject;
			if (!ReferenceEquals(go, null))
				go.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.objects.ToArray())
			{
				if (go.destroyed)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				array.SetValue(found[i], i);
			return (Object[])array;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool isAsset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			transform = (Transform)AddComponent(typeof(Transform));
			if (!asset)
				EngineLoop.objects.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset)
				EngineLoop.Awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		/// <summary>
		/// Compares the whole name only, unlike Unity, which also reads a name containing '/' as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return EngineLoop.objects.FirstOrDefault(o => !o.destroyed && o.name == name);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, while Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.objects.Where(o => !o.destroyed && o.tag == tag).ToArray();
		}

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			return FindObjectsOfType(type);
		}

		internal GameObject Clone(Vector3 position)
		{
			// A name that already ends in "(Clone)" keeps it unchanged here, unlike Unity, which
			// appends another "(Clone)".
			GameObject clone = new GameObject(name.EndsWith("(Clone)") ? name : name + "(Clone)", false);
			clone.tag = tag;
			bool defer = EngineLoop.deferAwake;
			EngineLoop.deferAwake = true;
			Dictionary<object, object> map = new Dictionary<object, object>();
			map[this] = clone;
			map[transform] = clone.transform;
			List<Component> created = new List<Component>();
			foreach (Component c in components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
				created.Add(copy);
			}
			foreach (Component c in components)
				((Component)map[c]).CopyFrom(c, map);
			clone.transform.position = position;
			EngineLoop.deferAwake = defer;
			foreach (Component c in created)
				EngineLoop.Awaken(c);
			return clone;
		}

		internal void DestroyNow()
		{
			if (destroyed)
				return;
			foreach (Component c in components.ToArray())
				c.DestroyNow();
			destroyed = true;
			EngineLoop.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		// Copies the serialized state of a prefab's component; engine components override it.
		internal virtual void CopyFrom(Component source, Dictionary<object, object> map)
		{
			Serialization.CopyFields(source, this, map);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		internal override void CopyFrom(Component source, Dictionary<object, object> map)
		{
			Transform t = (Transform)source;
			position = t.position;
			localScale = t.localScale;
		}

		// Local point to world: scale then move, the stand-in has no rotation.
		internal Vector3 TransformPoint(Vector3 local)
		{
			return position + Vector3.Scale(localScale, local);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so changing it calls no OnEnable or OnDisable in this stub, unlike Unity,
		/// which calls them on scripts.
		/// </summary>
		public bool enabled = true;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal float waitUntil;
		internal Coroutine waitingOn;
		internal int steppedFrame = -1;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		internal bool awoken;
		internal bool started;
		internal int guiDepth;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { routine = routine, owner = this, methodName = methodName };
			coroutines.Add(co);
			EngineLoop.coroutines.Add(co);
			EngineLoop.Step(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.methodName == methodName)
					EngineLoop.Stop(co);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
				EngineLoop.Stop(co);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = EngineLoop.FindMethod(GetType(), methodName), next = Time.time + time, repeat = repeatRate });
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			if (awoken)
				EngineLoop.Call(this, "OnDestroy");
			StopAllCoroutines();
			base.DestroyNow();
		}
	}

	// Copies serialized fields the way a prefab instance gets them: values, arrays, lists and
	// serializable classes are copied, engine objects are shared unless they belong to the clone.
	internal static class Serialization
	{
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized)
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType))
						continue;
					yield return f;
				}
			}
		}

		internal static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), map));
		}

		internal static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
				return value;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsSerializable)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
