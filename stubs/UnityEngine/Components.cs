// Stand-in for the Unity engine: camera, physics and the components whose state the game sets and
// reads back (nothing is drawn or heard), and the asset types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightType { Spot, Directional, Point, Area }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public float distance { get; internal set; }
	}

	/// <summary>A plain orthographic view along +z: one world unit to one pixel, x/y at the screen centre.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				Camera named = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.tag == "MainCamera") return c;
					// An enabled camera named Main Camera is taken when no enabled camera is
					// tagged, unlike Unity, which then returns null.
					if (named == null && c.name == "Main Camera") named = c;
				}
				return named;
			}
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			// The ray always runs along +z from the pixel's world point; rotation, fieldOfView and
			// rect are ignored, unlike Unity's projection.
			return new Ray(new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z), new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(w.x - c.x + Screen.width / 2f, w.y - c.y + Screen.height / 2f, w.z - c.z);
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			RaycastHit[] all = RaycastAll(ray, distance);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}

		/// <summary>Enabled colliders of active objects whose box holds the ray's point, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled) continue;
				Vector3 p = c.transform.position, s = c.size;
				if (Math.Abs(ray.origin.x - p.x) > s.x / 2 || Math.Abs(ray.origin.y - p.y) > s.y / 2) continue;
				float d = p.z - s.z / 2 - ray.origin.z;
				if (p.z + s.z / 2 < ray.origin.z || d > distance) continue;
				RaycastHit h = new RaycastHit();
				h.collider = c;
				h.distance = Math.Max(0, d);
				hits.Add(h);
			}
			// Hits come nearest first here; Unity's RaycastAll gives them in no set order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The box's size around the transform's position.</summary>
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object { }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
	}

	public class ParticleSystem : Component
	{
		public float duration = 5;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Does nothing here, unlike Unity, which advances the particles by t seconds.
		/// </summary>
		public void Simulate(float t) { }
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public float length { get; internal set; }
	}

	/// <summary>Named clips with lengths; Play runs a clip for its length.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> _clips = new List<AnimationState>();
		float _endTime = -1;
		public string playing { get; private set; }

		public void AddClip(string name, float length)
		{
			AnimationState s = new AnimationState();
			s.name = name;
			s.length = length;
			_clips.Add(s);
		}

		public bool isPlaying { get { return playing != null && Time.time < _endTime; } }
		public bool Play() { return _clips.Count > 0 && Play(_clips[0].name); }
		public bool Play(string clip)
		{
			foreach (AnimationState s in _clips)
				if (s.name == clip) { playing = clip; _endTime = Time.time + s.length; return true; }
			return false;
		}
		public void Stop() { playing = null; }
		public IEnumerator GetEnumerator() { return _clips.GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		public string state { get; private set; }
		public void Play(string stateName) { state = stateName; }
		public void CrossFade(string stateName, float time) { state = stateName; }
	}

	public class AudioSource : Behaviour
	{
		float _start = float.MaxValue;
		public AudioClip clip;
		public bool isPlaying { get { return clip != null && Time.time >= _start && Time.time < _start + clip.length; } }
		/// <summary>
		/// delay is ignored here; Unity starts the clip after that many samples.
		/// </summary>
		public void Play(ulong delay = 0) { _start = Time.time; }
		public void PlayDelayed(float delay) { _start = Time.time + delay; }
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 force;
		/// <summary>
		/// Only adds f to force, whatever the mode; nothing moves, unlike Unity, whose physics
		/// applies it to the body.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) { force = force + f; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public static class RenderSettings
	{
		public static float fogDensity;
	}

	public class Mesh : Object { }
	public class Font : Object { }

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
