// Stand-in for the Unity engine: the components, input, screen and level loading that the scripts
// in src/ call. Sound is not heard and nothing is drawn: clips are blank, with a length and a
// frequency, and materials keep a colour.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public string name;
		public float length;
		public int frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency, frequency = frequency };
	}

	/// <summary>
	/// While playing, time runs with game time; at the clip's end it stops and rewinds, or wraps
	/// when looping.
	/// </summary>
	public class AudioSource : Component {
		AudioClip c;
		public bool isPlaying, loop;
		public float time, volume = 1, pitch = 1;
		public AudioClip lastOneShot;

		public AudioClip clip {
			get => c;
			set {
				c = value;
				time = 0;
			}
		}

		public int timeSamples {
			get => (int)(time * c.frequency);
			set => time = (float)value / c.frequency;
		}

		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }

		public void Stop() {
			isPlaying = false;
			time = 0;
		}

		internal void Advance() {
			if (!isPlaying) return;
			time += Time.deltaTime;
			if (c != null && time < c.length) return;
			if (loop && c != null) time -= c.length;
			else Stop();
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; }
		public void SetColor(string propertyName, Color value) { color = value; }
	}

	/// <summary>
	/// Getting material clones the shared one first, so changes stay this renderer's own; setting
	/// it shares the material given.
	/// </summary>
	public class Renderer : Component {
		public Material sharedMaterial;
		bool own;

		public Material material {
			get {
				if (!own) sharedMaterial = new Material(sharedMaterial);
				own = true;
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				own = false;
			}
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>
	/// AddForce acts over one step; the loop moves the body with gravity down to the floor at y 0.
	/// </summary>
	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		public void AddForce(Vector3 force) { velocity += force * (Time.deltaTime / mass); }
		public void MovePosition(Vector3 position) { transform.position = position; }

		internal void Step() {
			velocity += new Vector3(0, -9.81f * Time.deltaTime, 0);
			Vector3 p = transform.position + velocity * Time.deltaTime;
			if (p.y <= 0) {
				p.y = 0;
				velocity = Vector3.zero;
			}
			transform.position = p;
		}
	}

	public class Collider : Component { }

	public class CharacterController : Collider { }

	/// <summary>
	/// Orthographic: WorldToScreenPoint maps orthographicSize world units to half the screen's
	/// height around the camera's position.
	/// </summary>
	public class Camera : Component {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / 2f / orthographicSize;
			return new Vector3(Screen.width / 2f + d.x * scale, Screen.height / 2f + d.y * scale, d.z);
		}
	}

	public enum KeyCode { Escape, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

	/// <summary>
	/// Buttons, keys and axes are those the host pressed for this frame.
	/// </summary>
	public static class Input {
		internal static HashSet<string> down = new HashSet<string>();
		public static void Press(string name) { down.Add(name); }
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
		public static float GetAxis(string axisName) => down.Contains(axisName) ? 1 : 0;
	}

	public static class Screen {
		public static bool lockCursor, showCursor = true;
		public const int width = 800, height = 600;
	}

	public static class Application {
		public static void LoadLevel(int index) { Engine.pending = index; }
		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(Engine.levels, name)); }
	}

	public static class Time {
		public const float deltaTime = 0.02f;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class HideInInspector : Attribute { }

	public class ExecuteInEditMode : Attribute { }

	public class RequireComponent : Attribute {
		public RequireComponent(Type requiredComponent) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
