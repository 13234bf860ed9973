// Stands in for the Unity engine's services (time, input, screen, application, debug log,
// PlayerPrefs, Resources) and keeps its rendering, audio and particles as plain state; its physics
// moves bodies without collisions. It is not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<Touch> Fed = new List<Touch>(), Now = new List<Touch>();

		public static Touch[] touches { get { return Now.ToArray(); } }
		public static int touchCount { get { return Now.Count; } }
		public static Touch GetTouch(int index) { return Now[index]; }
		// As on a phone, the mouse is where the last touch was
		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(string name) { return false; }

		// The host's touch, seen during the next frame only
		public static void FeedTouch(Vector2 position, TouchPhase phase)
		{
			Fed.Add(new Touch { position = position, phase = phase });
			mousePosition = new Vector3(position.x, position.y, 0);
		}

		internal static void BeginFrame()
		{
			Now = Fed;
			Fed = new List<Touch>();
		}

		internal static void EndFrame() { Now.Clear(); }

		internal static void Clear()
		{
			Fed.Clear();
			Now.Clear();
			mousePosition = new Vector3();
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		// The GAME_LANGUAGE setting names it; English without one
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage Language;
				return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), out Language) ? Language : SystemLanguage.English;
			}
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
	}

	// Kept in the file the GAME_SAVE setting names, save.prefs in the working folder without one;
	// read on first use, written by Save
	public static class PlayerPrefs
	{
		static Dictionary<string, string> Values;

		static string FilePath { get { return Environment.GetEnvironmentVariable("GAME_SAVE") ?? "save.prefs"; } }

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (Values != null) return Values;
				Values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (var Line in File.ReadAllLines(FilePath))
					{
						var Tab = Line.IndexOf('\t');
						if (Tab > 0) Values[Unescape(Line.Substring(0, Tab))] = Unescape(Line.Substring(Tab + 1));
					}
				return Values;
			}
		}

		public static string GetString(string key)
		{
			string Value;
			return Prefs.TryGetValue(key, out Value) ? Value : "";
		}

		public static void SetString(string key, string value) { Prefs[key] = value; }

		public static void Save()
		{
			if (Values == null) return;
			var Text = new StringBuilder();
			foreach (var Pair in Values) Text.Append(Escape(Pair.Key)).Append('\t').Append(Escape(Pair.Value)).Append('\n');
			File.WriteAllText(FilePath, Text.ToString());
		}

		// The next use reads the file again
		internal static void Forget() { Values = null; }

		static string Escape(string S) { return S.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string S)
		{
			var Out = new StringBuilder();
			for (int i = 0; i < S.Length; i++)
			{
				if (S[i] != '\\' || i + 1 == S.Length) { Out.Append(S[i]); continue; }
				var C = S[++i];
				Out.Append(C == 't' ? '\t' : C == 'n' ? '\n' : C == 'r' ? '\r' : C);
			}
			return Out.ToString();
		}
	}

	// The art is missing: every name gives a blank asset of the asked type
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			var Asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
			Asset.name = path;
			return Asset;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public class Mesh : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component
	{
		Material Shared;
		bool Own;

		public Material sharedMaterial { get { return Shared; } set { Shared = value; Own = false; } }

		// As in the engine, the first read makes this renderer its own copy
		public Material material
		{
			get
			{
				if (!Own && Shared != null) Shared = new Material(Shared);
				Own = true;
				return Shared;
			}
			set { sharedMaterial = value; }
		}

		internal override Component Clone()
		{
			var C = (Renderer)base.Clone();
			C.Own = false;
			return C;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	// A plain pinhole looking along +z from the camera's position; its rotation is not applied
	public sealed class Camera : Behaviour
	{
		// The height a unit at distance one spans on screen, for a 60 degree field of view
		float Focal { get { return (float)(Screen.height / 2.0 / Math.Tan(Math.PI / 6)); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var D = position - transform.position;
			float Z = Math.Abs(D.z) < 0.0001f ? 0.0001f : D.z;
			return new Vector3(Screen.width / 2f + D.x / Z * Focal, Screen.height / 2f + D.y / Z * Focal, D.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3((position.x - Screen.width / 2f) / Focal * position.z, (position.y - Screen.height / 2f) / Focal * position.z, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// Bodies fly without colliding; a ray hits an object whose position lies within half its
	// largest world scale of the ray
	public static class Physics
	{
		// Each active, non-kinematic body falls, moves and turns by its velocities for one step
		internal static void Simulate(float Step)
		{
			foreach (var G in GameObject.All)
			{
				var Body = G.rigidbody;
				if (Body == null || Body.isKinematic || !G.activeInHierarchy) continue;
				if (Body.useGravity) Body.velocity += new Vector3(0, -9.81f, 0) * Step;
				G.transform.position += Body.velocity * Step;
				G.transform.Rotate(Body.angularVelocity * (Step * Mathf.Rad2Deg));
			}
		}

		// The nearest active object with an enabled collider, on a layer in the mask
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			var Direction = ray.direction / Vector3.Distance(ray.direction, Vector3.zero);
			foreach (var G in GameObject.All)
			{
				var C = G.collider;
				if (C == null || !C.enabled || !G.activeInHierarchy || (layerMask & 1 << G.layer) == 0) continue;
				var To = G.transform.position - ray.origin;
				float Along = To.x * Direction.x + To.y * Direction.y + To.z * Direction.z;
				if (Along < 0 || Along > maxDistance || (hitInfo.collider != null && Along >= hitInfo.distance)) continue;
				var Scale = G.transform.WorldScale;
				var Point = ray.origin + Direction * Along;
				if (Vector3.Distance(Point, G.transform.position) > Mathf.Max(Scale.x, Mathf.Max(Scale.y, Scale.z)) / 2) continue;
				hitInfo = new RaycastHit { collider = C, point = Point, distance = Along };
			}
			return hitInfo.collider != null;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 velocity;
		}

		public float emissionRate;
		public bool isPlaying { get; private set; }
		// Nothing is emitted, so there are never live particles
		public int particleCount { get { return 0; } }

		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }
		public void Clear() { }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.SceneManagement
{
	// The game names the namespace and calls nothing in it
	public static class SceneManager
	{
	}
}
