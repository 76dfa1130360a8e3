// Stand-in for the Unity engine (Unity is not on this machine): the built-in components that the
// scripts use. Rotation is a facing turned about the vertical; rigidbodies and agents move in
// straight lines, with no gravity, drag or collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 forward = new Vector3(0, 0, 1);
		internal List<Transform> children = new List<Transform>();

		public void SetParent(Transform parent)
		{
			parent.children.Add(this);
		}

		/// <summary>
		/// Only yAngle is used; x and z are ignored here, where Unity turns about all three axes.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			double a = yAngle * Math.PI / 180;
			forward = new Vector3((float)(forward.x * Math.Cos(a) + forward.z * Math.Sin(a)), forward.y, (float)(forward.z * Math.Cos(a) - forward.x * Math.Sin(a)));
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			forward = (worldPosition - position).normalized;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public Vector3 centerOfMass;
		/// <summary>
		/// Stored only: Step never reads it, whereas Unity keeps a body with FreezePositionY at its
		/// height.
		/// </summary>
		public RigidbodyConstraints constraints;
		Vector3 force;

		public void AddForce(float x, float y, float z)
		{
			force += new Vector3(x, y, z);
		}

		public void AddRelativeForce(float x, float y, float z)
		{
			Vector3 f = transform.forward;
			force += new Vector3(f.z, 0, -f.x) * x + new Vector3(0, y, 0) + f * z;
		}

		internal void Step(float dt)
		{
			velocity += force / mass * dt;
			transform.position += velocity * dt;
			force = new Vector3();
		}
	}

	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

	public class NavMeshAgent : Component
	{
		public float speed = 3.5f;
		public float angularSpeed = 120;
		Vector3? destination;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		internal void Move(float dt)
		{
			if (destination != null) {
				Vector3 way = destination.Value - transform.position;
				transform.position += way.magnitude <= speed * dt ? way : way.normalized * (speed * dt);
			}
		}
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;
	}

	public class AudioSource : Component
	{
		public float pitch = 1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class MeshRenderer : Component { }

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}

// Only imported by the scripts: nothing in them is used.
namespace UnityEngine.SocialPlatforms
{
	class Unused { }
}

namespace UnityStandardAssets.ImageEffects
{
	class Unused { }
}
