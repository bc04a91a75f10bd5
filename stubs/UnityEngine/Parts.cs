// Stand-in for the game engine's parts (UnityEngine): materials, renderers, bodies, colliders, wheels,
// joints, particles, sounds, cameras and 3D text. No renderer and no physics solver: a body moves by
// its velocity, a wheel touches flat ground at y = 0, and a collider's bounds are a box of its size.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class MeshFilter : Component
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public Vector3 centerOfMass;
		public float maxAngularVelocity = 7f;
		public bool useConeFriction;

		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }

		/// <summary>A force over this physics step changes the velocity by force / mass.</summary>
		public void AddForce(Vector3 force) { velocity += force * (Time.deltaTime / mass); }
	}

	public class Collider : Component
	{
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = gameObject != null ? transform : null; t != null; t = t.parent)
				{
					if (t.rigidbody != null) { return t.rigidbody; }
				}
				return null;
			}
		}

		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public class WheelCollider : Collider
	{
		static readonly Collider ground = new Collider();
		public float radius = 0.5f;
		public float suspensionDistance = 0.2f;
		public float steerAngle;
		public float rpm;

		/// <summary>Touches the flat ground at y = 0 while the wheel is within its reach of it.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			Vector3 p = transform.position;
			hit = new WheelHit { point = new Vector3(p.x, 0, p.z), collider = ground };
			return p.y <= radius + suspensionDistance;
		}
	}

	public struct SoftJointLimit
	{
		public float limit;
	}

	public class CharacterJoint : Component
	{
		Rigidbody body;
		internal Vector3 offset;
		public Vector3 anchor, axis, swingAxis;
		public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;

		/// <summary>The connected body keeps the offset it had to this one when connected.</summary>
		public Rigidbody connectedBody
		{
			get { return body; }
			set
			{
				body = value;
				if (value != null) { offset = value.transform.position - transform.position; }
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public AudioClip lastOneShot;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
	}

	/// <summary>An orthographic camera on a screen of pixelWidth x pixelHeight.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public int pixelWidth = 800, pixelHeight = 480;

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float perUnit = pixelHeight / (2f * orthographicSize);
			Vector3 d = transform.InverseTransformPoint(p);
			return new Vector3(pixelWidth / 2f + d.x * perUnit, pixelHeight / 2f + d.y * perUnit, d.z);
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
