/*
 * On Awake, collects every object tagged "Spawn" into parallel component and position arrays,
 * destroys all cars except the one whose index is saved under "CurrentCar" in PlayerPrefs, and
 * caches that car's pPlayer. The public setters then forward input flags, time scale, level loads
 * and win or lose calls to that one car.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class FinderForPlayer : MonoBehaviour {

	public GameObject bandit;
	public GameObject[] playerCars;
    public int curCar;

	private Rigidbody rbb;

	public Transform wBar;

	private Vector3 v0 = new Vector3(0, 0, 0);
	private Vector3 v1 = new Vector3(0, 0, 0);

	private float twb = 0f;

	private float dst = 0f;

	private bool isgamover = false;

	public pSpawn[] pspawns;
	public Vector3[] vspawns;
	private pPlayer curplayer;

	public void Awake() {
		GameObject[] tspawns = GameObject.FindGameObjectsWithTag("Spawn");
		pspawns = new pSpawn[tspawns.Length];
		for(int i = 0; i < tspawns.Length; i++) {
			pspawns[i] = tspawns[i].GetComponent<pSpawn>();
		}
		vspawns = new Vector3[tspawns.Length];
		for(int i = 0; i < tspawns.Length; i++) {
			vspawns[i] = tspawns[i].transform.position;
		}
		// With no saved key this is 0, so the first car is kept; a value outside playerCars makes
		// the SetActive call below throw.
		curCar = PlayerPrefs.GetInt("CurrentCar");
		for(int i = 0; i < playerCars.Length; i++) {
			if(i != curCar) {
				Destroy(playerCars[i]);
			}
		}
		playerCars[curCar].SetActive(true);
		rbb = bandit.GetComponent<Rigidbody>();
		curplayer = playerCars[PlayerPrefs.GetInt("CurrentCar")].GetComponent<pPlayer>();
	}

	public void SetKU(bool b) {
		curplayer.KU = b;
	}
	public void SetKD(bool b) {
		curplayer.KD = b;
	}
	public void SetKL(bool b) {
		curplayer.KL = b;
	}
	public void SetKR(bool b) {
		curplayer.KR = b;
	}
	public void SetKX(bool b) {
		curplayer.KX = b;
	}

	/// <summary>
	/// 0 freezes time-scaled updates and physics, 1 restores normal speed.
	/// </summary>
	public void SetTime(float t) {
		Time.timeScale = t;
	}

	public void LoadLevel(string s) {
		Application.LoadLevel(s);
	}

	public void Win() {
		playerCars[curCar].GetComponent<pPlayer>().Win();
	}

	public void Lose() {
		playerCars[curCar].GetComponent<pPlayer>().Lose();
	}

    void Update() {
        // Per-frame work stops once the kept player reports game over.
        if(!curplayer.gameover) {
            if(Input.GetKeyDown(KeyCode.S)) {
                // Each S press adds 500 to the kept car's score.
                playerCars[curCar].GetComponent<pPlayer>().scores += 500;
            }
            // v0 keeps the previous frame's position and v1 the current one.
            v0 = v1;
            v1 = this.transform.position;
            Vector3.Distance(v0, v1);
        }
    }
}
