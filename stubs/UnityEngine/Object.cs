// Stand-in for the Unity engine: objects, components and transforms, with only the members the game calls.
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed = false;

		/// <summary>
		/// A destroyed object's behaviours get no further Start, Update or Invoke.
		/// </summary>
		public static void Destroy (Object obj){
			obj.destroyed = true;
		}
	}

	public class GameObject : Object {
		public string name;
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		private List<Component> components = new List<Component> ();

		public GameObject (string name){
			this.name = name;
			transform = AddComponent<Transform> ();
		}

		public void SetActive (bool value){
			activeSelf = value;
		}

		/// <summary>
		/// A behaviour's Awake runs at once, as for an object in a loaded scene.
		/// </summary>
		public T AddComponent<T> () where T : Component, new (){
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour behaviour) {
				Engine.add (behaviour);
			}
			return component;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b){
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator * (Vector3 a, float d){
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public override string ToString (){
			return "(" + x.ToString ("0.00") + ", " + y.ToString ("0.00") + ", " + z.ToString ("0.00") + ")";
		}
	}
}
