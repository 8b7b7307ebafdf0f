/*
 * Opens every listed RollDoor while any Rigidbody or Player-tagged object is inside this trigger,
 * and closes them once the last one leaves.
 */
using StarterAssets;
using System.Collections.Generic;
using UnityEngine;

public class RollDoorTrigger : MonoBehaviour
{
    public List<GameObject> trigObjects = new List<GameObject>();
    public GameObject[] rollDoors;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other) {
        if(other.gameObject.GetComponent<Rigidbody>() || other.gameObject.tag == "Player") {
            // Each object is listed once, so a single exit removes it and the count reaches 0 only
            // when everything tracked is gone.
            if(trigObjects.Contains(other.gameObject) == false) {
                trigObjects.Add(other.gameObject);
            }
            for(int i=0; i<rollDoors.Length; i++) {
                rollDoors[i].GetComponent<RollDoor>().OpenDoor();
            }
        }
    }

    void OnTriggerExit(Collider other) {
        if(trigObjects.Contains(other.gameObject) == true) {
            trigObjects.Remove(other.gameObject);
        }
        // Any exit, even by an untracked object, closes the doors when the list is empty.
        if(trigObjects.Count == 0) {
            for(int i=0; i<rollDoors.Length; i++) {
                rollDoors[i].GetComponent<RollDoor>().CloseDoor();
            }
        }
    }
}
