/*
 * Spawns traffic cars, ambulances and police at this point while the player car is 47 to 70 units
 * away, taking the prefabs from the pSpawns object named SpawnBots. After a five-second start
 * delay it retries every frame until a spawn happens, then waits 1.2 seconds.
 */
using UnityEngine;

public class pSpawn : MonoBehaviour
{
	public bool on;
	Transform trpl;
	GameObject go;
	pSpawns spwns;
	float t;

	public float tdelay;
	int roll;
	float dst1;
	float dst2;
	float dst;

	void Start(){
		t = 5.0f;
		dst1 = 47.0f;
		dst2 = 70.0f;
		trpl = GameObject.Find ("PlayerCar" + PlayerPrefs.GetInt ("CurrentCar")).GetComponent<Transform> ();
		spwns = GameObject.Find ("SpawnBots").GetComponent<pSpawns> ();
		// Removing the renderer keeps the marker mesh from being drawn during play.
		Destroy (GetComponent<MeshRenderer> ());
	}

	void Update ()
	{
		tdelay -= Time.deltaTime;
		if (tdelay < 0.0f) {
			tdelay = 0.0f;
		}
		t -= Time.deltaTime;
		// t is clamped to exactly zero so the equality test below keeps passing; a failed 90% roll
		// or distance check leaves it at zero, and the check repeats next frame.
		if (t <= 0.0f) {
			t = 0.0f;
		} else {
			on = false;
		}
		if (t == 0.0f) {
			dst = Vector3.Distance(transform.position,trpl.position);
			if (UnityEngine.Random.Range(0,100) < 90 && dst > dst1 && dst < dst2) {
				Debug.Log ("CreateBot");
				// 1..14, so 1 or 2 picks traffic from CarAI and 3 the ambulance. At 11 Police-tagged
				// objects nothing spawns.
				if ((roll = UnityEngine.Random.Range(1,15)) <= 3 && GameObject.FindGameObjectsWithTag("Police").Length < 11) {
					if (roll == 1){
						// Spawns one unit above the point, facing its AICT destination.
						go = Instantiate(spwns.CarAI[4], transform.position + new Vector3(0.0f,1.0f,0.0f), Quaternion.identity);
						go.transform.LookAt(go.GetComponent<AICT>().dst);
						on = false;
						t = 1.2f;
					}
					else if (roll == 2){
						go = Instantiate(spwns.CarAI[7], transform.position + new Vector3(0.0f,1.0f,0.0f), Quaternion.identity);
						go.transform.LookAt(go.GetComponent<AICT>().dst);
						on = false;
						t = 1.2f;
					}
					else if (roll == 3){
						go = Instantiate(spwns.goAmbulance, transform.position + new Vector3(0.0f,1.0f,0.0f), Quaternion.identity);
						go.transform.LookAt(go.GetComponent<AICT>().dst);
						on = false;
						t = 1.2f;
					}
				} else if (GameObject.FindGameObjectsWithTag("Police").Length < 11) {
					go = Instantiate(spwns.goPolice, transform.position + new Vector3(0.0f,1.0f,0.0f), Quaternion.identity);
					go.transform.LookAt(trpl);
					on = false;
					t = 1.2f;
				}
			}
		}
	}
}
