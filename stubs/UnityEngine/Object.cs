// A stand-in for the Unity engine: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = x is null || x.destroyed, yn = y is null || y.destroyed;
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		/// <summary>
		/// Equality here is by reference only, so a destroyed object is not equal to null through
		/// Equals, unlike Unity, where Equals agrees with the == operator.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Gives the bare name, unlike Unity, which adds the type in parentheses after it.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (!(obj is null)) Host.destroyQueue.Add(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in Host.Found(typeof(T))) return (T)o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Host.Found(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return Host.Copy(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Host.Copy(original, position, rotation);
		}

		internal Object Clone() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool asset;
		Transform tr;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when an
		/// undefined tag is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (inScene) Host.scene.Add(this);
		}
		internal void SetTransform(Transform t) { tr = t; }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (tr.parent is null || tr.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.Refresh(this);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (Object o in Host.Found(typeof(GameObject))) if (((GameObject)o).tag == tag) list.Add((GameObject)o);
			return list.ToArray();
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.go = this;
			components.Add(c);
			c.Added();
			Host.Refresh(this);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		internal override string GetName() { return go.name; }
		internal override void SetName(string value) { go.name = value; }
		internal virtual void Added() { }
		// After Instantiate copied the fields: lists of what happened belong to the original.
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool wasLive, started;
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; if (!(go is null)) Host.Refresh(go); }
		}
		internal bool live { get { return on && !destroyed && go.activeInHierarchy && !go.asset; } }
		internal override void Cloned() { wasLive = false; started = false; }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Pending { target = this, method = methodName, due = Host.scaledTime + time });
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		public Transform parent { get { return parentT; } }
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		internal Vector3 lossyScale
		{
			get { return parentT is null ? scale : Vector3.Scale(parentT.lossyScale, scale); }
		}

		public Vector3 position
		{
			get
			{
				if (parentT is null) return localPos;
				return parentT.position + Quaternion.Rotate(parentT.rotation, Vector3.Scale(parentT.lossyScale, localPos));
			}
			set
			{
				if (parentT is null) { localPos = value; return; }
				Vector3 s = parentT.lossyScale;
				Vector3 l = Quaternion.Rotate(Quaternion.Inverse(parentT.rotation), value - parentT.position);
				localPos = new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Quaternion rotation
		{
			get { return parentT is null ? localRot : Quaternion.Mul(parentT.rotation, localRot); }
			set { localRot = parentT is null ? value : Quaternion.Mul(Quaternion.Inverse(parentT.rotation), value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return Quaternion.Rotate(rotation, Vector3.forward); } }
		public Vector3 right { get { return Quaternion.Rotate(rotation, Vector3.right); } }

		public void Rotate(Vector3 eulers) { localRot = Quaternion.Mul(localRot, Quaternion.Euler(eulers)); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public void SetParent(Transform parent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (!(parentT is null)) parentT.children.Remove(this);
			parentT = parent;
			if (!(parent is null)) parent.children.Add(this);
			position = p;
			rotation = r;
			Host.Refresh(go);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { found = c; break; }
				if (found is null) return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		internal void CopyLocal(Transform from)
		{
			localPos = from.localPos;
			localRot = from.localRot;
			scale = from.scale;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped in this stub, unlike Unity, whose attribute keeps it in a
		/// public header field.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
