// Stand-in for the Unity engine: what the scripts and the start call, and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;
namespace UnityEngine;

public struct Vector3{
	public float x, y, z;
	public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
	internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z){}
	internal N.Vector3 n => new(x, y, z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.n + b.n);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.n - b.n);
	public static Vector3 operator *(Vector3 a, float f) => new(a.n * f);
	public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);
	public static Vector3 Reflect(Vector3 direction, Vector3 normal) => new(N.Vector3.Reflect(direction.n, normal.n));
	public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion{
	public float x, y, z, w;
	internal Quaternion(N.Quaternion q){ x = q.X; y = q.Y; z = q.Z; w = q.W; }
	internal N.Quaternion n => N.Quaternion.Normalize(new(x, y, z, w));
	public static Quaternion LookRotation(Vector3 f) => new(N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(f.x, f.z), MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)), 0));
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.n, b.n, t));
}

public class Object{
	public string name;
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => new GameObject(original.name + "(Clone)"){ transform = { position = position, rotation = rotation } };
	/// <summary>
	/// Only GameObjects are removed here, and a component passed in is ignored, unlike Unity, which
	/// destroys components too.
	/// </summary>
	public static void Destroy(Object obj, float t = 0){ if (obj is GameObject g) Engine.At(t, () => Engine.scene.RemoveAll(g.tree.ToList().Contains)); }
}

public class GameObject : Object{
	internal List<Component> components = new();
	bool active = true;
	public string tag;
	public Transform transform;
	public GameObject(string name){ this.name = name; transform = AddComponent<Transform>(); Engine.scene.Add(this); }
	public static GameObject Find(string name) => Engine.active.FirstOrDefault(g => g.name == name);
	public void SetActive(bool value) => active = value;
	public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	internal IEnumerable<GameObject> tree => Engine.scene.Where(g => g.transform.parent == transform).SelectMany(g => g.tree).Prepend(this);
	public T[] GetComponentsInChildren<T>() => tree.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	public T AddComponent<T>() where T : Component, new(){ var c = new T{ gameObject = this }; components.Add(c); return c; }
	internal T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public AudioSource audio => GetComponent<AudioSource>();
}

public class Component : Object{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public Animation animation => gameObject.GetComponent<Animation>();
	public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
}

public class MonoBehaviour : Component{
	public bool enabled = true;
	internal bool started;
	public static void print(object message) => Console.WriteLine(message);
	/// <summary>
	/// GetMethod finds only public methods here, so a private method name fails, unlike Unity,
	/// which invokes private ones as well.
	/// </summary>
	public void Invoke(string methodName, float time) => Engine.At(time, () => GetType().GetMethod(methodName).Invoke(this, null));
}

public class Transform : Component{
	public Vector3 position;
	public Transform parent;
	public Quaternion rotation = new(N.Quaternion.Identity);
	public Vector3 eulerAngles{
		get{ Vector3 f = TransformDirection(0, 0, 1), r = TransformDirection(1, 0, 0), u = TransformDirection(0, 1, 0); return new(Degrees(MathF.Asin(-f.y)), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y))); }
		set{ var r = value.n * MathF.PI / 180; rotation = new(N.Quaternion.CreateFromYawPitchRoll(r.Y, r.X, r.Z)); }
	}
	public Vector3 TransformDirection(float x, float y, float z) => new(N.Vector3.Transform(new N.Vector3(x, y, z), rotation.n));
	static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
}

public enum RigidbodyConstraints{ FreezeAll }

public class Rigidbody : Component{
	public RigidbodyConstraints constraints;
	public Vector3 position => transform.position;
	public void MovePosition(Vector3 position) => transform.position = position;
}

public enum WrapMode{ Once, Loop }

public class AnimationClip : Object{ public float length; }

public class AnimationState{
	public WrapMode wrapMode;
	public int layer;
	internal float length, end;
}

public class Animation : Component{
	Dictionary<string, AnimationState> states = new();
	public AnimationState this[string name] => states[name];
	public void AddClip(AnimationClip clip) => states[clip.name] = new(){ length = clip.length };
	public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && s.end > Time.time;
	public void Play(string name){
		var s = states[name];
		foreach (var other in states.Values.Where(o => o != s && o.layer == s.layer))
			other.end = 0;
		if (!IsPlaying(name))
			s.end = s.wrapMode == WrapMode.Once ? Time.time + s.length : float.PositiveInfinity;
	}
	/// <summary>
	/// The clip simply plays and fadeLength is ignored, unlike Unity, which blends over that time.
	/// </summary>
	public void CrossFade(string name, float fadeLength) => Play(name);
	public void Stop(){ foreach (var s in states.Values) s.end = 0; }
	public void Stop(string name) => states[name].end = 0;
}

public class AudioSource : Component{ public bool mute; }

public class Collider : Component{}

public class CapsuleCollider : Collider{ public float radius = 0.5f; }

public struct RaycastHit{
	public Collider collider;
	public Vector3 point, normal;
}

public static class Physics{
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit){
		hit = default;
		var d = N.Vector3.Normalize(direction.n);
		var nearest = float.PositiveInfinity;
		foreach (var c in Engine.active.SelectMany(g => g.components.OfType<CapsuleCollider>())){
			var o = origin.n - c.transform.position.n;
			// Each collider is hit-tested as a sphere of its radius, with no capsule height or
			// direction, unlike Unity.
			float b = N.Vector3.Dot(o, d), t = -b - MathF.Sqrt(b * b - o.LengthSquared() + c.radius * c.radius);
			if (t >= 0 && t < nearest){
				nearest = t;
				var point = origin.n + d * t;
				hit = new(){ collider = c, point = new(point), normal = new(N.Vector3.Normalize(point - c.transform.position.n)) };
			}
		}
		return hit.collider != null;
	}
}

public enum Color{ red, green }

public static class Debug{
	public static void Log(object message) => Console.WriteLine(message);
	/// <summary>
	/// Both draw calls do nothing in this stub, whereas Unity draws the lines in the Scene view.
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end, Color color){}
	public static void DrawRay(Vector3 start, Vector3 dir, Color color){}
}

public static class Time{ public static float deltaTime, time; }

public static class Application{
	public static int loadedLevel;
	public static void LoadLevel(int index){ Engine.scene.Clear(); Engine.pending.Clear(); loadedLevel = index; }
}

public static class Random{ public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }

public class WaitForSeconds(float seconds){ internal float seconds = seconds; }

public static class Engine{
	internal static List<GameObject> scene = new();
	internal static List<(float time, Action call)> pending = new();
	internal static IEnumerable<GameObject> active => scene.Where(g => g.activeInHierarchy);
	internal static void At(float delay, Action call) => pending.Add((Time.time + delay, call));
	public static void Frame(float deltaTime){
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		var scripts = active.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		foreach (var b in scripts.Where(b => !b.started)){ b.started = true; if (Call(b, "Start") is IEnumerator routine) Run(routine); }
		foreach (var b in scripts)
			Call(b, "Update");
		var due = pending.FindAll(p => p.time <= Time.time);
		pending.RemoveAll(p => p.time <= Time.time);
		foreach (var p in due.OrderBy(p => p.time))
			p.call();
	}
	/// <summary>
	/// Only public Start and Update methods are called here, while Unity also calls private ones.
	/// </summary>
	static object Call(MonoBehaviour b, string method) => b.GetType().GetMethod(method)?.Invoke(b, null);
	static void Run(IEnumerator routine){
		if (routine.MoveNext())
			At(((WaitForSeconds)routine.Current).seconds, () => Run(routine));
	}
}
