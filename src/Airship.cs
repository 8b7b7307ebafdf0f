/*
 * Ferries the player between three waypoints. At start the ship parks at pos1 with its door open
 * once four key cards are held, or at pos2 when Global.isPassed is set. Prepare, called by a
 * trigger, shuts the door, parents the player to the ship and starts the flight after three
 * seconds. The ship flies first toward pos2 and then on to pos3, where EndMoving unlocks the door,
 * unparents the player and enables baseBorders.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.AI;
using Scene = UnityEngine.SceneManagement.Scene;

public class Airship : MonoBehaviour
{
    private GameObject gameScripts;
    private GameObject player;
    public GameObject door;
    public GameObject baseBorders;
    public Transform pos1;
    public Transform pos2;
    public Transform pos3;
    private float airshipSpeed = 10;
    private bool moveToPos1;
    private bool moveToPos2;
    
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        player = GameObject.FindGameObjectWithTag("Player");
        if (gameScripts.GetComponent<PlayerParams>().cardKeys.Count == 4)
        {
            SpawnTown();
        }

        if (Global.isPassed)
        {
            transform.position = pos2.position;
            transform.rotation = pos2.rotation;
        }
    }

    void Update()
    {
        // Holding Q and pressing Z jumps straight to the pos1 setup. Holding Q and pressing X
        // starts the flight without parenting the player.
        if (Input.GetKey(KeyCode.Q))
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {
                SpawnTown();
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                StartCoroutine(StartMoving());
            }
        }

        // This flag steers toward pos2, and it hands off to the second leg once the ship is under
        // 1 unit away.
        if (moveToPos1)
        {
            if (Vector3.Distance(transform.position, pos2.position) > 10)
            {
                transform.position = Vector3.MoveTowards(transform.position, pos2.position, airshipSpeed * Time.deltaTime);
            }
            else
            {
                // Within 10 units the ship eases in. With t = deltaTime it covers about 1.7% of
                // the remaining gap per frame at 60 fps, so the 1 and 0.2 unit thresholds are what
                // end each leg.
                transform.position = Vector3.Slerp(transform.position, pos2.position, 1f * Time.deltaTime);
            }
            
            if (Vector3.Distance(transform.position, pos2.position) < 1)
            {
                moveToPos1 = false;
                moveToPos2 = true;
            }
        }

        if (moveToPos2)
        {
            if (Vector3.Distance(transform.position, pos3.position) > 10)
            {
                transform.position = Vector3.MoveTowards(transform.position, pos3.position, airshipSpeed * Time.deltaTime);
            }
            else
            {
                transform.position = Vector3.Slerp(transform.position, pos3.position, 1f * Time.deltaTime);
            }


            if (Vector3.Distance(transform.position, pos3.position) < 0.2f)
            {
                moveToPos2 = false;
                EndMoving();
            }
        }
    }

    private void SpawnTown()
    {
        transform.position = pos1.position;
        transform.rotation = pos1.rotation;
        door.GetComponent<Door>().isClosed = false;
        door.GetComponent<Door>().open = true;
    }

    public void Prepare()
    {
        door.GetComponent<Door>().isClosed = true;
        door.GetComponent<Door>().open = false;
        player.transform.parent = gameObject.transform;
        StartCoroutine(StartMoving());
    }

    IEnumerator StartMoving()
    {
        yield return new WaitForSeconds(3);
        moveToPos1 = true;
    }

    void EndMoving()
    {
        door.GetComponent<Door>().isClosed = false;
        player.transform.parent = null;
        baseBorders.active = true;
    }
}
