/*
 * Spawns cops at scene nodes around the player on a half-second cycle. Update starts a spawn pass
 * whenever the timer flag is clear, and SpawnTimer clears it again after 0.5 seconds. Each pass
 * walks every PeopleNode and instantiates a cop at each node lying 50 to 80 units from the player,
 * as long as the cop count stays below maxCops on this object's PlayerParams.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{

    private GameObject player;
    private GameObject[] nodes;
    public GameObject cop;
    public GameObject enemy;
    private float spawnMinDist = 50;
    private float spawnMaxDist = 80;
    public int allCops;
    /// <summary>
    /// Set while a cycle is waiting, so Update starts at most one spawn pass per 0.5 seconds.
    /// </summary>
    private bool isSpawnTimer;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        nodes = GameObject.FindGameObjectsWithTag("PeopleNode");
    }

    // Update is called once per frame
    void Update()
    {
        if (!isSpawnTimer)
        {
            isSpawnTimer = true;
            SpawnCop();
            StartCoroutine(SpawnTimer());
        }
        
    }
    int CopsCount()
    {
        int i = 0;
        GameObject[] actorsInScene = GameObject.FindGameObjectsWithTag("People");
        for (int j = 0; j < actorsInScene.Length; j++)
        {
            // A peopleType of 3 marks a cop; every People-tagged object must carry a People
            // component for this loop.
            if (actorsInScene[j].GetComponent<People>().peopleType == 3)
            {
                i++;
            }
        }
        return i;
    }
    IEnumerator SpawnTimer()
    {
        yield return new WaitForSeconds(0.5f);
        isSpawnTimer = false;
    }
        void SpawnCop()
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            // CopsCount is re-run for each node, so the scene is rescanned on every node check
            // rather than once per pass.
            if(Vector3.Distance(nodes[i].transform.position, player.transform.position) > spawnMinDist && Vector3.Distance(nodes[i].transform.position, player.transform.position) < spawnMaxDist && CopsCount() < GetComponent<PlayerParams>().maxCops)
            {
                Instantiate(cop, nodes[i].transform.position, transform.rotation);
            }
            
        }
    }
    void SpawnEnemy()
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            if (Vector3.Distance(nodes[i].transform.position, player.transform.position) > spawnMinDist && Vector3.Distance(nodes[i].transform.position, player.transform.position) < spawnMaxDist)
            {
                Instantiate(enemy, nodes[i].transform.position, transform.rotation);
            }

        }
    }
}
