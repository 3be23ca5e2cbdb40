// Stand-in for the game engine's script API (UnityEngine), not the engine: objects, components and
// transforms, only as far as the scripts in src/ and a host program use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's objects: game objects held in one scene list, components added through
	/// reflection, copies made for Instantiate, and messages and named calls sent to scripts
	/// through reflection.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool alive => !destroyed;

		public static implicit operator bool(Object obj) => (object)obj != null && obj.alive;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = GameObject.Of(original);
			GameObject copy = source.Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Log("Instantiate " + copy.name + " at " + position);
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		// Destroyed at the end of the frame in which t seconds have passed.
		public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((Time.time + t, GameObject.Of(obj)));

		public static void DontDestroyOnLoad(Object target) => GameObject.Of(target).kept = true;
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public int layer;
		public bool active = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			scene.Add(this);
		}

		internal static GameObject Of(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			// As the engine's inspector leaves them, public arrays start empty rather than null.
			foreach (FieldInfo field in type.GetFields().Where(f => f.FieldType.IsArray && f.GetValue(component) == null))
				field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public Component[] GetComponentsInChildren(Type type) =>
			Tree().SelectMany(t => t.gameObject.components).Where(type.IsInstanceOfType).ToArray();

		// Host side: takes this object and its children out of the scene, to be kept only as an
		// original for copies (a prefab).
		public GameObject Prefab()
		{
			foreach (Transform t in Tree()) scene.Remove(t.gameObject);
			return this;
		}

		internal IEnumerable<Transform> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(transform);

		internal GameObject Copy()
		{
			// A copy keeps the original's name here, whereas Unity adds "(Clone)" to it.
			GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			foreach (Component c in components.Skip(1)) copy.components.Add(c.CopyTo(copy));
			foreach (Transform child in transform.children) child.gameObject.Copy().transform.parent = copy.transform;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		internal override bool alive => gameObject.alive;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => (Rigidbody)gameObject.GetComponent(typeof(Rigidbody));
		public Collider collider => (Collider)gameObject.GetComponent(typeof(Collider));
		public AudioSource audio => (AudioSource)gameObject.GetComponent(typeof(AudioSource));

		public Component GetComponentInChildren(Type type) => gameObject.GetComponentsInChildren(type).FirstOrDefault();

		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);

		// Calls the method on every MonoBehaviour of this object and of its parents.
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			// The options are ignored in this stub; Unity reports an error under RequireReceiver
			// when no script takes the message.
			Engine.Log("message " + methodName + (value == null ? "" : " " + value) + " to " + gameObject.name);
			for (Transform t = transform; t != null; t = t.parent)
				foreach (MonoBehaviour behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToList())
					behaviour.Call(methodName, value);
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			// This is a shallow member copy, so fields that refer to objects inside the copied
			// hierarchy still point at the originals, whereas Unity remaps them to the copies.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	// Parents are plain links here: a child keeps its own world pose and does not move with its
	// parent, so the local rotation is the world rotation.
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentLink;

		public Transform parent
		{
			get => parentLink;
			set
			{
				parentLink?.children.Remove(this);
				parentLink = value;
				value?.children.Add(this);
			}
		}

		public Transform root => parent == null ? this : parent.root;
		public Quaternion localRotation { get => rotation; set => rotation = value; }
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);

		public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

		public void DetachChildren()
		{
			foreach (Transform child in children.ToList()) child.parent = null;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) => Engine.invokes.Add((Time.time + time, this, methodName));

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		internal void Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}

		internal override Component CopyTo(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
			copy.started = false;
			return copy;
		}
	}
}
