/*
 * In-car floor button: a press lights it and asks whichever of Elevator or BaseElevator the linked
 * object has to go to its floor; the elevator calls SetDim once it arrives.
 */
using UnityEngine;

public class ElevatorButton : MonoBehaviour
{
    public GameObject elevator;
    public Material dim;
    public Material bright;

    public int floor;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void StartElevator()
    {
        if(elevator.GetComponent<Elevator>())
        {
            elevator.GetComponent<Elevator>().MoveToFloor(floor);
        }
        if (elevator.GetComponent<BaseElevator>())
        {
            elevator.GetComponent<BaseElevator>().MoveToFloor(floor);
        }
        gameObject.GetComponent<Renderer>().material = bright;
    }

    public void SetDim()
    {
        gameObject.GetComponent<Renderer>().material = dim;
    }
}
