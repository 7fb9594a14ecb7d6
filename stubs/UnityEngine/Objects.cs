// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and Transform:
// only the members that the scripts, the example and the tests use. Host.cs runs them as Unity's player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		public static T Instantiate<T>(T original) where T : Object =>
			(T)(Object)Host.Clone(original as GameObject, null, null, Quaternion.identity);

		public static T Instantiate<T>(T original, Transform parent) where T : Object =>
			(T)(Object)Host.Clone(original as GameObject, parent, null, Quaternion.identity);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)(Object)Host.Clone(original as GameObject, null, position, rotation);

		public static void DestroyImmediate(Object obj)
		{
			// This stub handles only GameObjects and leaves a component passed here in place,
			// whereas Unity destroys it.
			if (obj is GameObject go) Host.Destroy(go);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab, destroyed;

		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !destroyed && !transform.root.gameObject.prefab;

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy && inScene && !Host.loading) Host.Propagate(this, value);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Host.Create(this, typeof(T));
			if (component is MonoBehaviour m && activeInHierarchy && inScene && !Host.loading) Host.Wake(m);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// This stub also searches inactive objects, unlike Unity, whose GetComponentInChildren
		/// returns components only from active GameObjects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform)
			{
				if (found != null) break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		/// <summary>
		/// This stub compares a name containing '/' as a whole name, unlike Unity, which reads it
		/// as a hierarchy path.
		/// </summary>
		public static GameObject Find(string name) => Host.Live().FirstOrDefault(go => go.name == name);
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(go => go.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal bool isEnabled = true;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
	}

	public class Behaviour : Component
	{
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy && gameObject.inScene)
					Host.Send(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Host.Routine> routines = new List<Host.Routine>();

		public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
		public void StopAllCoroutines() => routines.Clear();
	}

	// children keep their local position and rotation: they move with their parent
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		// the world position and rotation stay, as with Unity's parent setter
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;

		public bool IsChildOf(Transform other) => this == other || (parent != null && parent.IsChildOf(other));

		public Transform GetChild(int index) => children[index];

		// as Unity's, it walks the live list of children by index
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}
}
