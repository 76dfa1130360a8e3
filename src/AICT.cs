using UnityEngine;

/// <summary>
/// Traffic car: drives to one of the level's spawn points.
/// </summary>
public class AICT : MonoBehaviour
{
	public Vector3 dst;

	void Awake() {
		// Chosen here, since pSpawn turns the car toward dst right after Instantiate.
		Vector3[] vspawns = FindObjectOfType<FinderForPlayer>().vspawns;
		dst = vspawns[Random.Range(0, vspawns.Length)];
		GetComponent<NavMeshAgent>().SetDestination(dst);
	}
}
