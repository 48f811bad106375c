// A stand-in for the Unity engine: time, input, settings, audio, animation, rendering values and the application.
// Nothing is drawn or heard: each holds its values and the host reads them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static HashSet<int> mouseDown = new HashSet<int>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		/// <summary>
		/// GetAxisRaw equals GetAxis here and neither smooths; Unity smooths keyboard axes in
		/// GetAxis only.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
	}

	public static class Application
	{
		public static void Quit() { Host.quit = true; }
	}

	public enum CursorLockMode { None, Locked, Confined }
	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
		public static Texture2D texture { get; private set; }
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
	}

	public static class Screen
	{
		/// <summary>
		/// Always 1920 by 1080 here; Unity reports the actual screen or window size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory here; Unity saves PlayerPrefs to persistent storage.
		/// </summary>
		internal static Dictionary<string, object> keys = new Dictionary<string, object>();
		public static bool HasKey(string key) { return keys.ContainsKey(key); }
		public static int GetInt(string key) { return keys.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return keys.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static string GetString(string key) { return keys.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { keys[key] = value; }
		public static void SetFloat(string key, float value) { keys[key] = value; }
		public static void SetString(string key, string value) { keys[key] = value; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Material skybox { get; set; }
		internal static void Reset()
		{
			ambientLight = Color.black; fog = false; fogColor = Color.black;
			fogStartDistance = 0; fogEndDistance = 300; skybox = null;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; }
		internal float[] samples;
		public AudioClip(string name, float length, float[] samples = null) { this.name = name; this.length = length; this.samples = samples; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1;
	}

	public sealed class AudioSource : Behaviour
	{
		internal bool playing, paused;
		internal float elapsed;
		public List<AudioClip> oneShots = new List<AudioClip>();
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } // host side: set by a scene builder as the editor would
		public float pitch { get; set; } = 1;
		public float volume { get; set; } = 1;
		public bool isPlaying { get { return playing && !paused && !(clip is null) && (loop || elapsed < clip.length); } }

		public void Play() { if (clip is null) return; playing = true; paused = false; elapsed = 0; }
		public void Stop() { playing = false; paused = false; elapsed = 0; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }

		internal void Advance(float dt)
		{
			if (!playing || paused || AudioListener.pause || clip is null) return;
			elapsed += dt * Math.Abs(pitch);
			if (loop && clip.length > 0) elapsed %= clip.length;
			else if (elapsed >= clip.length) playing = false;
		}

		public void GetOutputData(float[] samples, int channel)
		{
			float[] src = clip is null ? null : clip.samples;
			int start = src is null || clip.length <= 0 ? 0 : (int)(elapsed / clip.length * src.Length);
			for (int i = 0; i < samples.Length; i++)
				samples[i] = isPlaying && src != null && start + i < src.Length ? src[start + i] : 0;
		}
		internal override void Cloned() { base.Cloned(); oneShots = new List<AudioClip>(); }
	}

	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string>(), played = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
		/// <summary>
		/// Only the state name is recorded and layer and normalizedTime are ignored, while Unity
		/// starts that state at the given time.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { played.Add(stateName); }
		internal override void Cloned() { base.Cloned(); triggers = new List<string>(); played = new List<string>(); }
	}

	public sealed class Sprite : Object { }
	public sealed class Texture2D : Object { }

	public class Material : Object
	{
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) { colors[name] = value; }
	}

	public class Renderer : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public Material material { get; set; }
		public bool isVisible
		{
			get
			{
				if (!on || destroyed || !go.activeInHierarchy || go.asset) return false;
				foreach (Camera cam in Object.FindObjectsOfType<Camera>())
					if (cam.enabled && cam.Sees(transform.position)) return true;
				return false;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public float farClipPlane { get; set; } = 1000;
		public float fieldOfView { get; set; } = 60;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>
		/// The screen point is ignored and the ray always runs along the camera's forward; Unity
		/// casts it through that point of the view.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 pos) { return new Ray(transform.position, transform.forward); }

		internal bool Sees(Vector3 point)
		{
			Vector3 d = point - transform.position;
			if (d.magnitude > farClipPlane) return false;
			if (d.magnitude < 1e-4f) return true;
			// Only the position is tested, against a cone as wide as the horizontal view, so
			// points just above or below the view still count; Unity culls renderer bounds against
			// the frustum.
			double half = Math.Atan(Math.Tan(fieldOfView * Math.PI / 360) * Screen.width / Screen.height) * 180 / Math.PI;
			return Vector3.Angle(transform.forward, d) <= half;
		}
	}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
		public float range { get; set; } = 10;
	}
}
