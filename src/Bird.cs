/*
 * Drives a wandering bird that flies forward at a random 15 to 20 units per second and slowly
 * turns toward an air node. It picks the next node when within 35 units. Past 200 units from the
 * player it tells the spawner to allow a replacement and destroys itself.
 */
using UnityEngine;

public class Bird : MonoBehaviour
{
    private float speed;
    public GameObject destObj;
    private GameObject[] airNodes;
    private int k;
    private GameObject gameScripts;
    private GameObject player;
    
    private void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        player = GameObject.FindGameObjectWithTag("Player");
        airNodes = GameObject.FindGameObjectsWithTag("AirNode");
        speed = UnityEngine.Random.Range(15f, 20f);
        MixArray(airNodes);
        SetDestObj();
    }

    private void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
        // A t of 0.2 × deltaTime turns only about 0.33% of the remaining angle per frame at 60
        // fps, which gives wide arcs.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(destObj.transform.position-transform.position), 0.2f * Time.deltaTime);

        if (Vector3.Distance(transform.position, destObj.transform.position) < 35)
        {
            SetDestObj();
        }

        if (Vector3.Distance(transform.position, player.transform.position) > 200)
        {
            gameScripts.GetComponent<BirdsSpawner>().NewBird();
            Destroy(gameObject);
        }
    }

    public void SetDestObj()
    {
        // k persists between calls, so each search continues through the shuffled nodes for the
        // next one within 50 units. Reaching the end resets k and picks a random node instead.
        while (k < airNodes.Length)
        {
            if (Vector3.Distance(transform.position, airNodes[k].transform.position) < 50)
            {
                destObj = airNodes[k];
                k++;
                return;
            }
            k++;
        }

        if (k == airNodes.Length)
        {
            k = 0;
        }

        destObj = airNodes[UnityEngine.Random.Range(0, airNodes.Length)];
    }

    void MixArray(GameObject[] array)
    {
        for (int i = 0; i < array.Length; i++) 
        {
            int j = UnityEngine.Random.Range(0, array.Length);
            GameObject temp = array[i];
            array[i] = array[j];
            array[j] = temp;
        }
    }
}
