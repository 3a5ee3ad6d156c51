// Stand-in for Unity's GameObject: components, active state, tag, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool isAsset;
		internal bool activeSelfFlag = true, keepOnLoad;
		readonly Transform tr;

		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag is set that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			isAsset = PlayerLoop.buildingAssets;
			tr = new Transform();
			tr.owner = this;
			components.Add(tr);
			if (!isAsset) PlayerLoop.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parentTr) if (!t.owner.activeSelfFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (activeInHierarchy != was) ActiveChanged(!was);
		}

		// Awake (first time) and OnEnable, or OnDisable, down the part of the hierarchy that changed
		internal void ActiveChanged(bool nowActive)
		{
			if (isAsset || destroyed) return;
			if (nowActive) Children(true);
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (nowActive)
				{
					if (!mb.awoken) { mb.awoken = true; PlayerLoop.awakeOrder.Add(mb); Messages.Send(mb, "Awake"); }
					if (mb.isEnabled && !mb.destroyed && activeInHierarchy) Messages.Send(mb, "OnEnable");
				}
				else if (mb.awoken && mb.isEnabled) Messages.Send(mb, "OnDisable");
			}
			if (!nowActive) Children(false);
		}

		// Children wake before their parent, so that a parent's Awake finds them set up
		void Children(bool nowActive)
		{
			foreach (Transform child in tr.children.ToArray())
				if (child.owner.activeSelfFlag && child.owner.activeInHierarchy == nowActive) child.owner.ActiveChanged(nowActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Cloner.Normalize(c);
			c.owner = this;
			components.Add(c);
			if (isAsset) return c;
			MonoBehaviour mb = c as MonoBehaviour;
			if (c is Camera) PlayerLoop.cameras.Add((Camera)c);
			if (mb == null) return c;
			PlayerLoop.behaviours.Add(mb);
			if (PlayerLoop.holdAwake == 0 && activeInHierarchy)
			{
				mb.awoken = true;
				PlayerLoop.awakeOrder.Add(mb);
				Messages.Send(mb, "Awake");
				if (mb.isEnabled && !mb.destroyed && activeInHierarchy) Messages.Send(mb, "OnEnable");
			}
			return c;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		// Components of this object and its children, active objects only
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			if (activeInHierarchy) Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			foreach (Component c in components) if (c is T) found.Add((T)c);
			foreach (Transform child in tr.children) if (child.owner.activeSelfFlag) child.owner.Collect(found);
		}

		// To every script of an active object that has a method of that name, as Unity does
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Messages.Send((MonoBehaviour)c, methodName, value)) received = true;
			if (!received) PlayerLoop.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// The first active object of that name, or of that "a/b" path
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (g.destroyed || g.name != path[0]) continue;
				Transform t = path.Length == 1 ? g.tr : g.tr.Find(path[1]);
				if (t != null && t.owner.activeInHierarchy) return t.owner;
			}
			return null;
		}
	}
}
