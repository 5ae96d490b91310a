// Engine stand-in: rendering, audio and physics components. They keep their values and do the
// arithmetic the scripts rest on; nothing is drawn and no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 1;
		public int height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Mesh : Object { }

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		HashSet<string> keywords = new HashSet<string>();

		public Material(string name) { this.name = name; }
		public Material(Material source) {
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			keywords = new HashSet<string>(source.keywords);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color v; return colors.TryGetValue(propertyName, out v) ? v : Color.white; }
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture v; return textures.TryGetValue(propertyName, out v) ? v : null; }
		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		Material _sharedMaterial;
		[NonSerialized] Material ownInstance;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Material sharedMaterial { get { return _sharedMaterial; } set { _sharedMaterial = value; } }
		/// <summary>The renderer's own copy of its material, made at the first use.</summary>
		public Material material {
			get {
				if (ownInstance == null || _sharedMaterial != ownInstance) {
					// The copy keeps the source's name here, whereas Unity adds " (Instance)" to
					// the name of a renderer's instanced material.
					ownInstance = _sharedMaterial == null ? new Material("Default-Material") : new Material(_sharedMaterial);
					_sharedMaterial = ownInstance;
				}
				return ownInstance;
			}
			set { _sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5;
		public float startWidth = 1;
		public float endWidth = 1;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		/// <summary>A ray from the screen point straight into the view.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			// Screen x and y are used as world x and y at the camera's depth, and every ray runs
			// along the camera's forward axis. Unity projects the point through the camera's
			// perspective, so fieldOfView and the screen size play no part here.
			return new Ray(new Vector3(position.x, position.y, transform.position.z), transform.forward);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	/// <summary>Keeps clip, volume, pitch and the play state; time runs while playing and a clip that ends stops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool mute;
		public bool playOnAwake;
		[NonSerialized] bool playing, paused;
		[NonSerialized] public float time;
		/// <summary>Stand-in: the clips played with PlayOneShot.</summary>
		[NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();

		public bool isPlaying { get { return playing; } }
		public void Play() {
			if (!paused) time = 0;
			paused = false;
			playing = clip != null;
		}
		public void Stop() { playing = paused = false; time = 0; }
		public void Pause() { if (playing) { playing = false; paused = true; } }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		/// <summary>
		/// volumeScale is ignored and nothing is played: the clip is only added to oneShots,
		/// whereas Unity mixes it over whatever the source is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) oneShots.Add(clip); }

		internal void Tick(float dt) {
			if (!playing || AudioListener.pause) return;
			time += dt * Math.Abs(pitch);
			if (time >= clip.length) {
				if (loop && clip.length > 0) time %= clip.length; else Stop();
			}
		}
	}

	// ---- physics ----

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>The built-in layers, and the project's layer "2D GUI" (31).</summary>
		public static int NameToLayer(string layerName) {
			// Any other layer name of the project gives -1 here, whereas Unity answers for every
			// layer named in the project's settings.
			if (layerName == "2D GUI") return 31;
			return Array.IndexOf(names, layerName);
		}
	}

	public class Rigidbody : Component { }

	public class Collider : Component
	{
		static int count;
		[NonSerialized] internal int id = ++count;
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The Rigidbody on this object or its nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		/// <summary>
		/// Only BoxCollider overrides this, so no other collider is ever hit by a ray or touched
		/// here, unlike in Unity.
		/// </summary>
		internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float t;
			if (!Physics.Hit(this, ray.origin, ray.direction, maxDistance, out t)) return false;
			hitInfo = new RaycastHit { collider = this, distance = t, point = ray.GetPoint(t) };
			return true;
		}
	}

	/// <summary>A box on the world axes: center and size scaled by the transform; rotation is not applied.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override bool Bounds(out Vector3 min, out Vector3 max) {
			Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
			Vector3 e = new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) / 2;
			min = c - e;
			max = c + e;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		/// <summary>
		/// Only the other collider is kept, whereas Unity's Collision also carries contact points,
		/// relative velocity and impulse.
		/// </summary>
		internal Collision(Collider other) { collider = other; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static List<Collider> Active() {
			return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		/// <summary>Where a ray from outside the collider's box meets it, within maxDistance.</summary>
		internal static bool Hit(Collider c, Vector3 origin, Vector3 direction, float maxDistance, out float distance) {
			distance = 0;
			Vector3 min, max;
			if (!c.Bounds(out min, out max)) return false;
			direction = direction.normalized;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-8f) {
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0 || near > maxDistance) return false;
			distance = near;
			return true;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Active()) {
				float t;
				if (((1 << c.gameObject.layer) & layerMask) != 0 && Hit(c, origin, direction, maxDistance, out t)) {
					hits.Add(new RaycastHit { collider = c, distance = t, point = origin + direction.normalized * t });
				}
			}
			// Hits are sorted nearest first here, whereas Unity gives RaycastAll hits in no set
			// order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>Sends OnTriggerEnter (OnCollisionEnter when neither is a trigger) for each pair that starts to overlap
		/// this frame, to both colliders' objects and their rigidbodies' objects. A pair needs a Rigidbody, as in the engine.</summary>
		internal static void Step() {
			List<Collider> all = Active();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> started = new List<(Collider, Collider)>();
			Dictionary<Collider, (Vector3 min, Vector3 max, Rigidbody body)> b = new Dictionary<Collider, (Vector3, Vector3, Rigidbody)>();
			foreach (Collider c in all) {
				Vector3 min, max;
				if (c.Bounds(out min, out max)) b[c] = (min, max, c.attachedRigidbody);
			}
			foreach (var a in b.Where(p => p.Value.body != null)) {
				foreach (var o in b) {
					if (o.Key == a.Key || o.Value.body == a.Value.body || (o.Value.body != null && o.Key.id < a.Key.id)) continue;
					if (a.Value.min.x < o.Value.max.x && a.Value.max.x > o.Value.min.x && a.Value.min.y < o.Value.max.y && a.Value.max.y > o.Value.min.y
						&& a.Value.min.z < o.Value.max.z && a.Value.max.z > o.Value.min.z) {
						var key = a.Key.id < o.Key.id ? (a.Key, o.Key) : (o.Key, a.Key);
						now.Add(key);
						if (!contacts.Contains(key)) started.Add(key);
					}
				}
			}
			// Pairs that stop overlapping are simply dropped, and no Stay or Exit message is ever
			// sent, unlike Unity, which sends OnTriggerStay, OnTriggerExit, OnCollisionStay and
			// OnCollisionExit.
			contacts = now;
			foreach (var pair in started) {
				bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
				Deliver(pair.Item1, pair.Item2, trigger);
				Deliver(pair.Item2, pair.Item1, trigger);
			}
		}

		static void Deliver(Collider to, Collider other, bool trigger) {
			if (to.destroyed || other.destroyed) return;
			Rigidbody body = to.attachedRigidbody;
			List<GameObject> targets = new List<GameObject> { to.gameObject };
			if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
			foreach (GameObject g in targets) {
				if (trigger) g.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
				else g.SendMessage("OnCollisionEnter", new Collision(other), SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void Reset() { contacts.Clear(); }
	}
}
