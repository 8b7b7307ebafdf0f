/*
 * Slides this object between its start local position and that position plus the offsets, at speed
 * units per second. The closed flag, set by OpenDoor, CloseDoor and DoorState, picks which end it
 * heads for.
 */
using UnityEngine;

public class RollDoor : MonoBehaviour {
    /// <summary>
    /// Starting true keeps the door at its start position, and false sends it toward the offset
    /// position.
    /// </summary>
    private bool closed = true;
    private Vector3 startPos;
    private Vector3 endPos;
    public float xOffset;
    public float yOffset;
    public float zOffset;
    public float speed = 0.4f;

    void Start() {
        startPos = transform.localPosition;
        endPos = new Vector3(transform.localPosition.x + xOffset, transform.localPosition.y + yOffset, transform.localPosition.z + zOffset);
    }

    void Update() {
        if(!closed ) { // штора открывается
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, endPos, Time.deltaTime * speed);
        }
        else { // штора закрывается
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, startPos, Time.deltaTime * speed);
        }
    }

    public void DoorState() {
        closed = !closed;
    }

    public void OpenDoor() {
        closed = false;
    }

    public void CloseDoor() {
        closed = true;
    }
}
