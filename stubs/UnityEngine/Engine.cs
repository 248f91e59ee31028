// Stand-in for the Unity engine's player loop, for the host side (the example and the tests): it runs
// frames of a fixed step on a game clock, and fills a behaviour's fields as a loaded scene would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Engine {
		public const double step = 0.02;
		private const double epsilon = 0.0001;
		private const BindingFlags anyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private class Invocation {
			public MonoBehaviour behaviour;
			public string methodName;
			public double due;
			public double rate;
		}

		private static long frames = 0;
		private static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		private static List<Invocation> invocations = new List<Invocation> ();

		public static double time { get { return frames * step; } }

		/// <summary>
		/// Clears the behaviours, invokes and clock, as a new scene does.
		/// </summary>
		public static void reset (){
			frames = 0;
			behaviours.Clear ();
			invocations.Clear ();
		}

		/// <summary>
		/// One frame: Start for behaviours not started yet, then Update, on active objects, then the
		/// invokes that fell due, in time order.
		/// </summary>
		public static void frame (){
			frames++;
			foreach (MonoBehaviour behaviour in behaviours.ToArray ()) {
				if (isRunning (behaviour) && !behaviour.started) {
					behaviour.started = true;
					call (behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray ()) {
				if (isRunning (behaviour) && behaviour.started) {
					call (behaviour, "Update");
				}
			}
			while (true) {
				Invocation next = null;
				foreach (Invocation invocation in invocations) {
					if (invocation.due <= time + epsilon && (next == null || invocation.due < next.due)) {
						next = invocation;
					}
				}
				if (next == null) {
					break;
				}
				// Rescheduled or removed before the call, so the method may cancel its own invoke.
				if (next.rate > 0 && isAlive (next.behaviour)) {
					next.due += next.rate;
				} else {
					invocations.Remove (next);
				}
				if (isAlive (next.behaviour) && !call (next.behaviour, next.methodName)) {
					Debug.Log ("Trying to Invoke method: " + next.behaviour.GetType ().Name + "." + next.methodName + " couldn't be called.");
				}
			}
		}

		public static void run (double seconds){
			for (long i = (long)Math.Round (seconds / step); i > 0; i--) {
				frame ();
			}
		}

		/// <summary>
		/// Fills the behaviour's unset public GameObject, Text and AudioSource fields with new objects
		/// named after the field.
		/// </summary>
		public static void fill (MonoBehaviour behaviour){
			foreach (FieldInfo field in behaviour.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				if (field.GetValue (behaviour) != null) {
					continue;
				}
				if (field.FieldType == typeof (GameObject)) {
					field.SetValue (behaviour, new GameObject (field.Name));
				} else if (field.FieldType == typeof (Text)) {
					field.SetValue (behaviour, new GameObject (field.Name).AddComponent<Text> ());
				} else if (field.FieldType == typeof (AudioSource)) {
					field.SetValue (behaviour, new GameObject (field.Name).AddComponent<AudioSource> ());
				}
			}
		}

		internal static void add (MonoBehaviour behaviour){
			behaviours.Add (behaviour);
			call (behaviour, "Awake");
		}

		internal static void schedule (MonoBehaviour behaviour, string methodName, float delay, float rate){
			invocations.Add (new Invocation { behaviour = behaviour, methodName = methodName, due = time + delay, rate = rate });
		}

		internal static void cancel (MonoBehaviour behaviour, string methodName){
			invocations.RemoveAll (i => i.behaviour == behaviour && (methodName == null || i.methodName == methodName));
		}

		private static bool isAlive (MonoBehaviour behaviour){
			return !behaviour.destroyed && !behaviour.gameObject.destroyed;
		}

		private static bool isRunning (MonoBehaviour behaviour){
			return isAlive (behaviour) && behaviour.gameObject.activeSelf;
		}

		private static bool call (MonoBehaviour behaviour, string methodName){
			MethodInfo method = behaviour.GetType ().GetMethod (methodName, anyMethod);
			method?.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			return method != null;
		}
	}
}
