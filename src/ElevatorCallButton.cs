/*
 * Landing call button for one floor: a press lights it and requests the elevator, which later
 * calls OpenDoors and CloseDoors to drive this landing's two roll doors.
 */
using UnityEngine;

public class ElevatorCallButton : MonoBehaviour
{
    public GameObject elevator;
    public GameObject door1;
    public GameObject door2;
    public Material dim;
    public Material bright;

    public int floor;

    void Start()
    {

    }

    void Update()
    {

    }

    public void CallElevator()
    {
        gameObject.GetComponent<Renderer>().material = bright;
        if (elevator.GetComponent<Elevator>())
        {
            elevator.GetComponent<Elevator>().MoveToFloor(floor);
        }
        if (elevator.GetComponent<BaseElevator>())
        {
            elevator.GetComponent<BaseElevator>().MoveToFloor(floor);
        }
    }

    public void OpenDoors()
    {
        door1.GetComponent<RollDoor>().OpenDoor();
        door2.GetComponent<RollDoor>().OpenDoor();
        // The button goes dim only when the car has arrived and the landing doors open.
        gameObject.GetComponent<Renderer>().material = dim;
    }

    public void CloseDoors()
    {
        door1.GetComponent<RollDoor>().CloseDoor();
        door2.GetComponent<RollDoor>().CloseDoor();
    }
}
