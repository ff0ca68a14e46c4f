// Stand-in for the Unity engine (not Unity): objects, the scene they live in, and the components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be cloned here, because a component argument fails this cast.
			// Unity's Instantiate also accepts a component and returns the copy of that component.
			GameObject g = ((GameObject)original).Clone();
			g.name = original.name + "(Clone)";
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		public static void Destroy(Object obj, float t = 0) { Engine.destroys.Add(Tuple.Create(obj, Time.time + t)); }

		internal virtual void Kill() { destroyed = true; }
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent(typeof(Transform));
			scene.Add(this);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { set { SetActive(value); } }
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Unlike Unity's, finds inactive objects too, so that the host can turn them back on.
		public static GameObject Find(string name) { return scene.Find(g => g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined just matches nothing in this stub. Unity throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }

		internal GameObject Clone() {
			GameObject g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			g.components.Clear();
			foreach (Component c in components) g.components.Add(c.CopyTo(g));
			foreach (Transform t in transform.children) t.gameObject.Clone().transform.parent = g.transform;
			return g;
		}

		internal override void Kill() {
			base.Kill();
			scene.Remove(this);
			foreach (Component c in components) c.Kill();
			foreach (Transform t in transform.children) t.gameObject.Kill();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal virtual Component CopyTo(GameObject g) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void InvokeRepeating(string method, float time, float rate) {
			Engine.invokes.Add(new Engine.Invocation { target = this, method = method, next = Time.time + time, rate = rate });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }

		// Calls a message such as Update if the script has it; like Unity, logs what it throws and goes on.
		internal void Call(string method) {
			try {
				GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
			}
			catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform p;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return p; }
			// Setting the parent keeps localPosition, so the world position moves with the new
			// parent. Unity's parent setter keeps the world position instead.
			set { p?.children.Remove(this); p = value; p?.children.Add(this); }
		}
		public Vector3 position {
			get { return p == null ? localPosition : p.rotation * localPosition + p.position; }
			set { localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position); }
		}
		public Quaternion rotation {
			get { return p == null ? localRotation : p.rotation * localRotation; }
			set { localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}

		public Transform GetChild(int index) { return children[index]; }
		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		internal override Component CopyTo(GameObject g) {
			Transform t = (Transform)base.CopyTo(g);
			t.p = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	// No physics runs: a force only changes the velocity (mass 1, over one frame).
	public class Rigidbody : Component {
		public Vector3 velocity;
		public void AddForce(Vector3 force) { velocity = velocity + force * Time.deltaTime; }
	}

	// No sound is made: the source only keeps whether it plays.
	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	// Not drawn: a rectangle on the screen, in pixels, offset by the object's position in screen fractions.
	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public bool HitTest(Vector2 screenPosition) {
			Rect r = pixelInset;
			r.x += transform.position.x * Screen.width;
			r.y += transform.position.y * Screen.height;
			return r.Contains(screenPosition);
		}
	}

	public class Texture : Object { }
	public class Sprite : Object { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
