// Stand-in for Unity's built-in components and UI (not Unity itself): cameras, animation,
// physics as a fall under gravity and rays against spheres, audio as play state, a NavMeshAgent
// that walks straight to its destination, WWW over HttpClient and files, the event system and UI.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
					if (o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>()) return o.GetComponent<Camera>();
				return null;
			}
		}
	}

	public class Animator : Behaviour { }

	public class Animation : Behaviour
	{
		/// <summary>
		/// CrossFade does nothing in this stub, unlike Unity, which fades to the named clip.
		/// </summary>
		public void CrossFade(string animation) { }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		void Update()
		{
			velocity.y -= 9.81f * Time.deltaTime;
			transform.position += velocity * Time.deltaTime;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		float played;

		public void Play() { isPlaying = clip != null; played = 0; }
		public void Stop() { isPlaying = false; }

		void Update()
		{
			played += Time.deltaTime;
			if (isPlaying && !loop && played >= clip.length) isPlaying = false;
		}
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// The nearest active sphere that the ray enters.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (GameObject o in Engine.objects)
			{
				// Only sphere colliders are tested in this stub, unlike Unity, which hits
				// colliders of every shape.
				SphereCollider s = o.GetComponent<SphereCollider>();
				if (!s || !o.activeInHierarchy) continue;
				Vector3 toCentre = o.transform.position - origin;
				float along = Vector3.Dot(toCentre, d), miss = toCentre.sqrMagnitude - along * along, r2 = s.radius * s.radius;
				if (along < 0 || miss > r2) continue;
				float distance = along - (float)Math.Sqrt(r2 - miss);
				if (distance < hitInfo.distance) hitInfo = new RaycastHit { collider = s, distance = distance };
			}
			return hitInfo.collider != null;
		}
	}

	public class Texture2D : Object
	{
		public int width, height;
		public byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Keeps the bytes without decoding them and leaves width and height as the constructor set
		/// them, unlike Unity, which decodes PNG or JPG data and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { this.data = data; return data.Length > 0; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	// Fetches at once: http and https through HttpClient, file:// from disk.
	public class WWW : YieldInstruction
	{
		static readonly HttpClient http = new HttpClient();
		public string error, text;
		public byte[] bytes;

		/// <summary>
		/// Fetches synchronously inside the constructor, so isDone is always true, unlike Unity's
		/// WWW, which downloads in the background.
		/// </summary>
		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : http.GetByteArrayAsync(uri).Result;
				text = Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		public bool isDone { get { return true; } }
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 destination;
		bool hasPath;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return hasPath = true;
		}

		void Update()
		{
			if (hasPath) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;
		public void AddListener(UnityAction<T0> call) { calls += call; }
		public void Invoke(T0 arg0) { if (calls != null) calls(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject;

		void Awake() { current = this; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}

	[RequireComponent(typeof(Image))]
	public class Button : Selectable { }

	public class Slider : Selectable
	{
		float current;
		public float minValue, maxValue = 1f;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float value
		{
			get { return current; }
			set
			{
				float v = Math.Clamp(value, minValue, maxValue);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : Behaviour { }
}
