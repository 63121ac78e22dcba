// Stand-in for the Unity engine (not Unity's code): time, input, screen, settings, logging, scene
// loading and the plain components that keep what they are told. The setters marked stand-in only
// let the host play as a user would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float seconds)
		{
			deltaTime = seconds * timeScale;
			smoothDeltaTime = frameCount == 0 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}
		internal static void Reset() { deltaTime = smoothDeltaTime = time = timeSinceLevelLoad = 0; timeScale = 1; frameCount = 0; }
	}

	public enum KeyCode { Space = 32, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis name not defined in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static Vector3 acceleration { get; set; }

		/// <summary>Stand-in only: the player presses (true) or lets go of (false) a key.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}
		/// <summary>Stand-in only: the value an axis gives until it is set again.</summary>
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		/// <summary>Stand-in only: the fingers on the screen this frame.</summary>
		public static void SetTouches(params Touch[] current) => touches = current;

		internal static void EndFrame() => down.Clear();
		internal static void Reset() { held.Clear(); down.Clear(); axes.Clear(); touches = new Touch[0]; acceleration = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		/// <summary>
		/// The size changes at once and the fullscreen argument is ignored here, whereas in Unity
		/// the switch takes effect only after the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public enum RuntimePlatform { WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>Stand-in only: settable, so that a host can play as a phone.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>Stand-in only: the address last opened.</summary>
		public static string openedURL { get; private set; }
		public static void OpenURL(string url) => openedURL = url;
	}

	/// <summary>Settings kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogException(Exception e) => Console.Error.WriteLine(e);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float farClipPlane = 1000;

		float HalfHeight(float distance) => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * distance;
		Vector3 Right => transform.rotation * Vector3.right;

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z), w = h * Screen.width / Screen.height;
			return transform.position + transform.forward * p.z + Right * ((p.x - 0.5f) * 2 * w) + transform.up * ((p.y - 0.5f) * 2 * h);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			float h = HalfHeight(1), w = h * Screen.width / Screen.height;
			Vector3 dir = transform.forward + Right * ((p.x / Screen.width - 0.5f) * 2 * w) + transform.up * ((p.y / Screen.height - 0.5f) * 2 * h);
			return new Ray(transform.position, dir);
		}
	}

	public class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases() { }
	}

	public class AnimationClip : Object
	{
		/// <summary>Seconds; settable in the stand-in, as the clip's file would give it.</summary>
		public float length { get; set; }
	}
	public class AudioClip : Object { }
	public class Sprite : Object { }

	public class Animation : Behaviour
	{
		string playing;
		/// <summary>
		/// Always returns true and plays nothing here, while Unity returns false when there is no
		/// clip of that name to play.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public bool IsPlaying(string name) => playing == name;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) => state == name;
	}

	public class Animator : Behaviour
	{
		string state;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void Play(string stateName) => state = stateName;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		/// <summary>
		/// The layer index is ignored and a Play call shows up at once, whereas in Unity the new
		/// state is reported only after the animator has updated.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Once started, isPlaying stays true here, even with no clip assigned, unlike Unity, where
		/// it turns false when playback ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			foreach (var p in source.floats) floats[p.Key] = p.Value;
			foreach (var p in source.offsets) offsets[p.Key] = p.Value;
		}
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material instance;
		/// <summary>This renderer's own copy of its material, made on first use, as in the engine.</summary>
		public Material material
		{
			get => instance ?? (instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial));
			set { sharedMaterial = value; instance = null; }
		}
	}
	public class SkinnedMeshRenderer : Renderer { }

	public class GUITexture : Behaviour
	{
		public Color color;
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		readonly float startTime = Time.time;
		/// <summary>
		/// withChildren is ignored and no particles are tracked: the system counts as alive for
		/// duration seconds after it was created, whereas Unity's answer depends on particles still
		/// being alive.
		/// </summary>
		public bool IsAlive(bool withChildren) => Time.time - startTime < duration;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}
	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		static string active, pending;
		static AsyncOperation operation;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => new Scene { name = active };
		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			pending = sceneName;
			return operation = operation ?? new AsyncOperation();
		}

		/// <summary>Stand-in only: the first scene, built by the host as the engine opens the game.</summary>
		public static void Open(string sceneName)
		{
			active = sceneName;
			sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		}

		internal static void EndFrame()
		{
			if (pending == null) return;
			foreach (GameObject g in Host.objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Host.DestroyNow(g);
			active = pending;
			pending = null;
			Time.timeSinceLevelLoad = 0;
			operation.isDone = true;
			operation = null;
			sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		}

		internal static void Reset() { active = pending = null; operation = null; sceneLoaded = null; }
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8;
		public float stoppingDistance;
		public Vector3 destination { get; private set; }
		bool hasPath;

		public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; return true; }

		/// <summary>Walks straight along the ground toward the destination, stopping at stoppingDistance.</summary>
		internal void Step(float dt)
		{
			if (!hasPath) return;
			Vector3 to = destination - transform.position;
			to.y = 0;
			float left = to.magnitude - stoppingDistance;
			if (left <= 0) return;
			transform.rotation = Quaternion.LookRotation(to);
			// Acceleration, obstacles and the nav mesh are ignored, so the agent moves at full
			// speed in a straight line, unlike Unity's agent, which follows a computed path.
			transform.position += to.normalized * Math.Min(speed * dt, left);
		}
	}

	public class NavMeshObstacle : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color;
	}

	public class Image : Behaviour
	{
		float fill = 1;
		public Sprite sprite;
		public Color color;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class ScrollRect : Behaviour
	{
		public float horizontalNormalizedPosition;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
