// A plain stand-in for the Unity engine's objects, components and transforms: only what the game's
// scripts and its start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		internal static List<(GameObject go, float at)> doomed = new List<(GameObject, float)>();
		
		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : !(b is null || b.dead) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		
		// Copies the object with its children and components; a script's reference to a part of the
		// original points at the copy's part.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copies = new Dictionary<object, object>();
			GameObject copy = original.Copy(copies, null);
			foreach(MonoBehaviour script in copies.Values.OfType<MonoBehaviour>())
			{
				foreach(FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if(field.GetValue(script) is Object part && copies.TryGetValue(part, out object mine))
					{
						field.SetValue(script, mine);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		
		// Takes effect at the end of the frame, or after that many seconds of game time.
		public static void Destroy(GameObject go, float seconds = 0)
		{
			doomed.Add((go, Time.time + seconds));
		}
		
		public static void DontDestroyOnLoad(GameObject go)
		{
			go.kept = true;
		}
		
		public static T[] FindObjectsOfType<T>() => GameObject.scene.SelectMany(go => go.components.OfType<T>()).ToArray();
	}
	
	public class GameObject : Object
	{
		// Every live object of the scene, children included; prefabs are kept out of it.
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}
		
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		
		public static GameObject Find(string name) => scene.Find(go => go.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(go => go.tag == tag).ToArray();
		
		// The host's: keeps this object and its children out of the scene, as a prefab.
		public GameObject AsPrefab()
		{
			scene.Remove(this);
			transform.children.ForEach(child => child.gameObject.AsPrefab());
			return this;
		}
		
		internal GameObject Copy(Dictionary<object, object> copies, Transform parent)
		{
			var go = new GameObject(name) { tag = tag };
			copies[this] = go;
			copies[transform] = go.transform;
			go.transform.SetParent(parent);
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			foreach(Component component in components.Skip(1))
			{
				Component mine = component.Clone();
				mine.gameObject = go;
				go.components.Add(mine);
				copies[component] = mine;
			}
			transform.children.ForEach(child => child.gameObject.Copy(copies, go.transform));
			return go;
		}
		
		internal void Kill()
		{
			if(dead)
			{
				return;
			}
			dead = true;
			scene.Remove(this);
			transform.up?.children.Remove(transform);
			components.ForEach(component => component.dead = true);
			transform.children.ToList().ForEach(child => child.gameObject.Kill());
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public string tag => gameObject.tag;
		
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Clone() => (Component)MemberwiseClone();
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		
		public static void print(object message)
		{
			Console.WriteLine(message);
		}
		
		// Calls the script's own method of that name, if it has one; what it throws goes to stderr.
		internal void Send(string message, params object[] args)
		{
			try
			{
				GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
			}
			catch(TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
	
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform up;
		internal List<Transform> children = new List<Transform>();
		
		public Vector3 position
		{
			get => up == null ? localPosition : up.position + up.rotation * localPosition;
			set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
		}
		
		public Quaternion rotation
		{
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
		}
		
		public Transform parent
		{
			get => up;
			set => SetParent(value);
		}
		
		// Keeps the world position and rotation.
		public void SetParent(Transform parent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			up?.children.Remove(this);
			up = parent;
			parent?.children.Add(this);
			position = p;
			rotation = r;
		}
		
		// Turns about the object's own axes, in degrees.
		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}
		
		public void Rotate(Vector3 angles)
		{
			Rotate(angles.x, angles.y, angles.z);
		}
	}
}
