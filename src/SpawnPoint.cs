/*
 * Spawns pedestrians at this point when the main camera is in a ring between 50 and 80 units away.
 * Each frame Update collects every object tagged People. A priority point spawns once, and any
 * other point spawns only while the scene is under its population cap and nobody stands nearby.
 * SpawnPeople instantiates a random prefab and hands the new object's state setup to coroutines
 * that wait a frame or two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    private GameObject gameScripts;
    private GameObject mainCamera;
    public GameObject[] people;
    public GameObject cop;
    /// <summary>
    /// Refreshed at the start of every Update and read by NearAmount, so both checks see the same
    /// snapshot of the scene.
    /// </summary>
    private GameObject[] allPeople;
    /// <summary>
    /// Most recently spawned object; once it is destroyed, prioritySpawned resets so a priority
    /// point can spawn again.
    /// </summary>
    private GameObject tempObj;
    private int maxPeople = 10;
    private float spawnMinDist = 50;
    private float spawnMaxDist = 80;
    public bool isPriority;
    private bool prioritySpawned;
    public SpawnType spawnType;
    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        allPeople = GameObject.FindGameObjectsWithTag("People");
        // Ring test around the camera: at 60 units the point can spawn, at 40 or 90 it cannot.
        if(Vector3.Distance(transform.position, mainCamera.transform.position) > spawnMinDist && Vector3.Distance(transform.position, mainCamera.transform.position) < spawnMaxDist)
        {
            if(isPriority && !prioritySpawned)
            {
                prioritySpawned = true;
                // Random.Range with ints excludes the maximum, so the type passed on is 1 or 2.
                SpawnPeople(Random.Range(1, 3), transform.position);
            }
            else if(allPeople.Length < maxPeople && NearAmount() < 1)
            {
                SpawnPeople(Random.Range(1, 3), transform.position);
            }
        }
        if (tempObj == null && prioritySpawned)
        {
            prioritySpawned = false;
        }
    }
    int NearAmount()
    {
        int i = 0;
        for (int j = 0; j < allPeople.Length; j++)
        {
            if(Vector3.Distance(transform.position, allPeople[j].transform.position) < 10)
            {
                i++;
            }
        }
        return i;
    }
    void SpawnPeople(int type, Vector3 spawnPos)
    {
        // The prefab is picked at random from people independently of the type number, which only
        // sets peopleType.
        tempObj = Instantiate(people[Random.Range(0, people.Length)], spawnPos, transform.rotation);
        tempObj.GetComponent<People>().peopleType = type;
        switch (spawnType)
        {
            case SpawnType.Walk:
                // These setup calls run in coroutines that first yield, so they act on the new
                // object a frame after it is created.
                StartCoroutine(SetWalk(tempObj));
                break;
            case SpawnType.Stay:
                StartCoroutine(SetIdle(tempObj));
                break;
            case SpawnType.Sit:
                StartCoroutine(SetSit(tempObj, spawnPos));
                break;
        }
    }
    void SpawnCop(Vector3 spawnPos)
    {
        tempObj = Instantiate(cop, spawnPos, transform.rotation);
    }
    IEnumerator SetWalk(GameObject person)
    {
        yield return null;
        person.GetComponent<People>().SetWalk();
    }
    IEnumerator SetIdle(GameObject person)
    {
        yield return null;
        person.GetComponent<People>().SetIdle();
        yield return null;
    }
    IEnumerator SetSit(GameObject person, Vector3 spawnPos)
    {
        yield return null;
        yield return null;
        // After two frames the position is set back to the spawn point, undoing any movement
        // during those frames.
        person.transform.position = spawnPos;
    }
}
