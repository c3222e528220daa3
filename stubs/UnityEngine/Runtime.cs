// Stand-in for the Unity engine's time, input, logging, sound, animation, saved settings and scene
// loading. Sounds and animations are not played: a sound logs what it would play.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		/// <summary>
		/// The frame's scaled seconds; inside FixedUpdate, the fixed step.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode {
		Escape,
	}

	public static class Input {
		/// <summary>
		/// True during the frame after the host's Engine.Press.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) {
			return Engine.down.Contains (key);
		}
	}

	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver,
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("Error: " + message);
		}

		/// <summary>
		/// Drawn by the renderer, which this stand-in has not.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) {
		}

		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration) {
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color (1f, 0f, 0f, 1f); } }
		public static Color blue { get { return new Color (0f, 0f, 1f, 1f); } }
	}

	public class GUIText : Behaviour {
		public string text = "";
		public Color color = new Color (1f, 1f, 1f, 1f);
		public int fontSize;
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
		public AudioClip (string name) {
			this.name = name;
		}
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;

		public void Play () {
			Sound (clip);
		}

		public void PlayOneShot (AudioClip clip) {
			Sound (clip);
		}

		void Sound (AudioClip played) {
			if (played && !mute && !AudioListener.pause) Debug.Log (gameObject.name + " plays " + played.name);
		}
	}

	public class Animation : Behaviour {
		string playing;

		public void CrossFade (string animation) {
			playing = animation;
		}

		public bool IsPlaying (string name) {
			return playing == name;
		}
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key) {
			object value;
			return values.TryGetValue (key, out value) && value is int ? (int)value : 0;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}

		public static string GetString (string key) {
			object value;
			return values.TryGetValue (key, out value) && value is string ? (string)value : "";
		}

		public static void SetString (string key, string value) {
			values[key] = value;
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// At the frame's end the scene is emptied; the scenes themselves are not part of this project.
		/// </summary>
		public static void LoadLevel (string name) {
			Engine.levelToLoad = name;
		}
	}
}
