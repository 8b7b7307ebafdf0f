/*
 * Keeps up to 20 birds alive. Every five seconds it calls SpawnBird as many times as maxBirds was
 * at that moment. Each spawn lowers maxBirds, and each bird that despawns raises it again through
 * NewBird.
 */
using UnityEngine;
using System.Collections;

public class BirdsSpawner : MonoBehaviour
{
    public GameObject bird;
    private GameObject[] airNodes;
    private int k;
    private int maxBirds;
    private GameObject player;
    private bool isSpawnTimer;
    void Start()
    {
        airNodes = GameObject.FindGameObjectsWithTag("AirNode");
        player = GameObject.FindGameObjectWithTag("Player");
        maxBirds = 20;
    }

    void Update()
    {
        if (!isSpawnTimer)
        {
            isSpawnTimer = true;
            // The count is read once, so decrements inside the loop don't shorten it: a value of
            // 20 at start gives 20 calls.
            for (int count = maxBirds, i = 0; i < count; i++)
            {
                SpawnBird();
            }
            StartCoroutine(SpawnTimer());
        }
    }

    public void SpawnBird()
    {
        while (k < airNodes.Length)
        {
            // A node qualifies when it is between 10 and 200 units from the player, within the
            // distance past which a bird removes itself. A call that scans to the end without
            // finding one resets k and spawns nothing.
            if (Vector3.Distance(airNodes[k].transform.position, player.transform.position) > 10 &&
                Vector3.Distance(airNodes[k].transform.position, player.transform.position) < 200
                )
            {
                Instantiate(bird, airNodes[k].transform.position, transform.rotation);
                maxBirds--;
                k++;
                break;
            }
            k++;
        }

        if (k == airNodes.Length)
        {
            k = 0;
        }
    }

    IEnumerator SpawnTimer()
    {
        yield return new WaitForSeconds(5);
        isSpawnTimer = false;
    }
    
    
    public void NewBird()
    {
        maxBirds++;
    }

    
}
