// Stand-in for the Unity engine: saved settings, randomness, the application, logging, sound and animation.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Kept in memory for the process.
	/// </summary>
	public static class PlayerPrefs {
		private static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue){
			return values.TryGetValue (key, out object value) && value is int i ? i : defaultValue;
		}

		public static void SetInt (string key, int value){
			values[key] = value;
		}

		public static string GetString (string key, string defaultValue){
			return values.TryGetValue (key, out object value) && value is string s ? s : defaultValue;
		}

		public static void SetString (string key, string value){
			values[key] = value;
		}

		public static void DeleteAll (){
			values.Clear ();
		}
	}

	public static class Random {
		private static System.Random random = new System.Random ();

		public static float Range (float min, float max){
			// Unity's float Range can return max; NextDouble stays below 1, so this never does.
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public enum RuntimePlatform {
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	/// <summary>
	/// Scenes are not written and there is no browser: each request is printed.
	/// </summary>
	public static class Application {
		/// <summary>
		/// Read-only in Unity; a settable field here, so the host can switch platforms.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void LoadLevel (string name){
			Console.WriteLine ("LoadLevel " + name);
		}

		public static void OpenURL (string url){
			Console.WriteLine ("OpenURL " + url);
		}
	}

	public static class Debug {
		public static void Log (object message){
			Console.WriteLine (message);
		}
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; } = false;

		public void Play (){
			isPlaying = true;
			Console.WriteLine ("Play " + gameObject.name);
		}

		public void Pause (){
			isPlaying = false;
		}
	}

	public class Animation : Component {
		public bool Play (){
			Console.WriteLine ("Animation " + gameObject.name);
			return true;
		}
	}
}
