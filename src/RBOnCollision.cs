/*
 * Pays the current player car 5 points the first time a Player-tagged object hits this body,
 * spawning the optional score prefab there; Start finds the car by the CurrentCar preference.
 */
using UnityEngine;

public class RBOnCollision : MonoBehaviour
{  
    public GameObject txtScore;

    pPlayer ppl;
    private Rigidbody rb;
    private bool paid;
       
    // Use this for initialization
    private void Start()
    {
        ppl = GameObject.Find("PlayerCar" + PlayerPrefs.GetInt("CurrentCar")).GetComponent<pPlayer>();
        rb = GetComponent<Rigidbody>();
        rb.mass = 10;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (!paid)
        {
            if (col.gameObject.CompareTag("Player"))
            {
                // Set before scoring so later hits never pay again.
                paid = true;
                if (txtScore != null)
                {
                    Instantiate(txtScore, transform.position, Quaternion.identity);
                }
                ppl.scores += 5;
            }
        }
    }
}
