/*
 * One-shot trigger: the first Player collider to enter destroys this object and calls Prepare on
 * the linked airship to board and launch it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using Scene = UnityEngine.SceneManagement.Scene;

public class AirshipTrigger : MonoBehaviour
{
    public GameObject airship;
    
    void Start()
    {
    }

    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Destroy(gameObject);
            airship.GetComponent<Airship>().Prepare();
        }
    }
}
