// Stand-in for Unity's Object: names, a destroyed object equal to null, Instantiate, Destroy, DontDestroyOnLoad.
namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objectName = "";
		internal bool destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(b, null)) return !Alive(a);
			if (ReferenceEquals(a, null)) return !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() { return id; }

		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			return copy;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }

		public static void Destroy(Object obj, float t = 0f) { if (!ReferenceEquals(obj, null)) PlayerLoop.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject;
			if (target is Component) g = ((Component)target).gameObject;
			// This marks the hierarchy's root, so a child keeps its whole tree; Unity accepts only
			// root objects and warns for a child.
			if (g != null) g.transform.Root().gameObject.keepOnLoad = true;
		}
	}
}
