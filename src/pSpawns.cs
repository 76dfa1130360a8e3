/*
 * Prefabs used by pSpawn; CarAI needs at least eight entries, since indices 4 and 7 are read.
 */
using UnityEngine;

public class pSpawns : MonoBehaviour
{
	public GameObject goPolice;
	public GameObject goAmbulance;
	public GameObject[] CarAI;
}
