/*
 * Spins a coin that, when a Player-tagged collider enters its trigger, adds 10 points to the
 * current player car, plays the coin sound, spawns the text prefab and removes itself.
 */
using UnityEngine;

public class pCoin : MonoBehaviour
{
    public GameObject text;
    
    void Update()
    {
        // Half a turn per second.
        transform.Rotate(0, 180f * Time.deltaTime, 0);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameObject.Find("PlayerCar" + PlayerPrefs.GetInt("CurrentCar")).GetComponent<pPlayer>().scores += 10;
            GameObject.Find("sndCoin").GetComponent<AudioSource>().Play();
            Instantiate(text, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
