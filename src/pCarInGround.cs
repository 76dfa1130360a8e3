using UnityEngine;

/// <summary>
/// Ground check of the player car: pPlayer gives no control while inGround is false.
/// </summary>
public class pCarInGround : MonoBehaviour
{
	public bool inGround;

	void OnTriggerEnter(Collider col) {
		if (col.CompareTag("Ground")) {
			inGround = true;
		}
	}

	void OnTriggerExit(Collider col) {
		if (col.CompareTag("Ground")) {
			inGround = false;
		}
	}
}
