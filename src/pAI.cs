/*
 * Drives an enemy car that chases the current player car with a NavMeshAgent and despawns when too
 * far away. Each Player collision stuns it for one second through ft, costs it 20 health and pays
 * the player points. At zero health it is wrecked: Update stops it and removes it once the player
 * is beyond 60 units.
 */
using UnityEngine;

public class pAI : MonoBehaviour
{
    public int health;
    public GameObject fire;
    public GameObject fire2;
    public GameObject txtScore;

    private AudioSource sndDamage;
    private NavMeshAgent mnagent;
    private Transform trpl;
    private int t;
    private float ft;
    private pPlayer pl;
    private bool damage;

    private float ct;
    private float tdestroy;

    private void Awake()
    {
        health = 80;
        // A random start spreads the distance checks of different enemies across frames.
        t = Random.Range(0, 10);
        trpl = GameObject.Find("PlayerCar" + PlayerPrefs.GetInt("CurrentCar")).transform;
        pl = trpl.GetComponent<pPlayer>();
        mnagent = this.GetComponent<NavMeshAgent>();
        sndDamage = GameObject.Find("sndDamage").GetComponent<AudioSource>();
    }

    void Update()
    {
        if (damage)
        {
            mnagent.speed = 0;
            mnagent.angularSpeed = 0;
            tdestroy += Time.deltaTime;

            if (Vector3.Distance(trpl.position, transform.position) > 60)
            {
                Destroy(this.gameObject);
                Debug.Log("DESTROY!!!");
            }
        }
       else
        {    
            ft -= Time.deltaTime;
            if (ft < 0)
            {
                ft = 0;
                mnagent.speed = 23;
                mnagent.angularSpeed = 5000;
            }

            t += 1;
            // The 75-unit check runs only every 21st frame.
            if (t > 20)
            {
                t = 0;
                if (Vector3.Distance(trpl.position, transform.position) > 75)
                {
                    Destroy(this.gameObject);
                    Debug.Log("DESTROY!!!");
                }
            }

            mnagent.SetDestination(trpl.position);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (!damage)
        {
            if (col.gameObject.CompareTag("Player"))
            if (ft < 0.5f)
            {
                ft = 1;
                mnagent.speed = 0;
                mnagent.angularSpeed = 0;
                health -= 20;
                pl.scores += 5;
                    Instantiate(txtScore, transform.position, Quaternion.identity);

                // Range(1, 3) returns 1 or 2, so the player loses 5 health on about half of hits.
                if (Random.Range(1, 3) == 2) { pl.health -= 5; sndDamage.Play(); }

                // From 80, the fourth counted hit reaches zero.
                if (health <= 0)
                {
                    damage = true;
                    pl.camExpEffect = 1;
                    pl.scores += 20;
                    GameObject.Find("sndExp").GetComponent<AudioSource>().Play();
                    fire.SetActive(true); fire2.SetActive(true);
                }
            }
        }
    }
}
