/*
 * Moves an elevator between two stops: floor 1 at the local origin and floor 10 at local height
 * 1.55254. MoveToFloor closes the cabin and call-button doors, parents the player so they ride
 * along, and starts moving after one second. Update then slides the cabin. On arrival, OpenDoors
 * dims the panel buttons, opens the doors on that floor and unparents the player.
 */
using UnityEngine;
using System.Collections;

public class BaseElevator : MonoBehaviour
{
    private GameObject player;
    public GameObject elevatorDoor1;
    public GameObject elevatorDoor2;
    public GameObject[] elevatorButtons;
    public GameObject callButton1;
    public GameObject callButton2;
    private Vector3 pos1;
    private Vector3 pos2;
    private bool isOperating;
    private bool isMoving;
    private int toFloor = 1;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        pos1 = new Vector3(0, 0, 0);
        // At 0.05 local units per second, a full trip of 1.55254 takes about 31 seconds.
        pos2 = new Vector3(0, 1.55254f, 0);
    }

    void Update()
    {
        
        if (isMoving)
        {
            if (toFloor == 1)
            {
                transform.localPosition =
                    Vector3.MoveTowards(transform.localPosition, pos1, 0.05f * Time.deltaTime);
                // MoveTowards stops exactly on the target, and the snap below the 0.001 threshold
                // ends the trip.
                if (Vector3.Distance(transform.localPosition, pos1) < 0.001f)
                {
                    transform.localPosition = pos1;
                    isMoving = false;
                    OpenDoors();
                }
            }

            if (toFloor == 10)
            {
                transform.localPosition =
                    Vector3.MoveTowards(transform.localPosition, pos2, 0.05f * Time.deltaTime);
                if (Vector3.Distance(transform.localPosition, pos2) < 0.001f)
                {
                    transform.localPosition = pos2;
                    isMoving = false;
                    OpenDoors();
                }
            }
        }
    }

    /// <summary>
    /// Only floors 1 and 10 are handled. Any other value leaves isMoving true with nothing moving
    /// and the player still parented.
    /// </summary>
    public void MoveToFloor(int floor)
    {
        isOperating = true;
        CloseDoors();
        toFloor = floor;
        // Parenting keeps the player on the cabin floor while its local position changes.
        player.transform.parent = gameObject.transform;
        StartCoroutine(StartMoveToFloor());
    }

    IEnumerator StartMoveToFloor()
    {
        yield return new WaitForSeconds(1);
        isMoving = true;
    }

    void OpenDoors()
    {
        for (int k = 0; k < elevatorButtons.Length; k++)
        {
            elevatorButtons[k].GetComponent<ElevatorButton>().SetDim();
        }

        // Only the call button on the arrival floor opens its doors.
        if (toFloor == 1)
        {
            callButton1.GetComponent<ElevatorCallButton>().OpenDoors();
        }

        if (toFloor == 10)
        {
            callButton2.GetComponent<ElevatorCallButton>().OpenDoors();
        }
        
        elevatorDoor1.GetComponent<RollDoor>().OpenDoor();
        elevatorDoor2.GetComponent<RollDoor>().OpenDoor();
        
        player.transform.parent = null;
    }

    void CloseDoors()
    {
        if (toFloor == 1)
        {
            callButton1.GetComponent<ElevatorCallButton>().CloseDoors();
        }
        if (toFloor == 10)
        {
            callButton2.GetComponent<ElevatorCallButton>().CloseDoors();
        }
        elevatorDoor1.GetComponent<RollDoor>().CloseDoor();
        elevatorDoor2.GetComponent<RollDoor>().CloseDoor();
    }
}
