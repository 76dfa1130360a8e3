using UnityEngine;

/// <summary>
/// Hides gos each time its object is shown; pPlayer shows gos[0] and gos[1] again on restart.
/// </summary>
public class HideObjectsOnEnable : MonoBehaviour
{
	public GameObject[] gos;

	void OnEnable() {
		for(int i = 0; i < gos.Length; i++) {
			gos[i].SetActive(false);
		}
	}
}
