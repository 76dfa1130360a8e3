// Stand-in for the Unity host (Unity is not on this machine): loads a level's objects and runs
// frames of 0.02 s, passing on held keys and the contacts that the caller reports.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Forgets the scene, saved settings, keys and time scale, as a new run of the game would.
		/// </summary>
		public static void Reset()
		{
			GameObject.scene.Clear();
			PlayerPrefs.values.Clear();
			Input.held.Clear();
			Input.down.Clear();
			Time.timeScale = 1;
			Application.isMobilePlatform = false;
			Application.loadedLevelName = null;
		}

		/// <summary>
		/// Puts the level's objects in play, then wakes those that are active.
		/// </summary>
		public static void Load(params GameObject[] objects)
		{
			GameObject.scene.Clear();
			GameObject.scene.AddRange(objects);
			foreach (GameObject go in objects.Where(go => go.activeSelf).ToList()) {
				if (go.activeSelf && !go.destroyed) {
					go.Wake();
				}
			}
		}

		/// <summary>
		/// The keys held from now on; those not held before are pressed in the next frame only.
		/// </summary>
		public static void Hold(params KeyCode[] keys)
		{
			Input.down = new HashSet<KeyCode>(keys.Except(Input.held));
			Input.held = new HashSet<KeyCode>(keys);
		}

		public static void Frame()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			if (Time.timeScale > 0) {
				Send("FixedUpdate");
				foreach (Rigidbody rb in GameObject.Live<Rigidbody>()) {
					rb.Step(Time.deltaTime);
				}
			}
			foreach (MonoBehaviour b in GameObject.Live<MonoBehaviour>()) {
				if (!b.started && b.live) {
					b.started = true;
					b.Call("Start", null);
				}
			}
			Send("Update");
			foreach (NavMeshAgent agent in GameObject.Live<NavMeshAgent>()) {
				agent.Move(Time.deltaTime);
			}
			Input.down.Clear();
		}

		/// <summary>
		/// A contact between two objects: each gets the message, with a Collision or the other's Collider.
		/// </summary>
		public static void Touch(string message, GameObject a, GameObject b)
		{
			bool collision = message == "OnCollisionEnter";
			a.SendMessage(message, collision ? new Collision { gameObject = b } : b.GetComponent<Collider>());
			b.SendMessage(message, collision ? new Collision { gameObject = a } : a.GetComponent<Collider>());
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in GameObject.Live<MonoBehaviour>()) {
				if (b.live) {
					b.Call(message, null);
				}
			}
		}
	}
}
