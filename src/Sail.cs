/*
 * Forwards a push request to the Raft on the assigned raft object.
 */
using UnityEngine;

public class Sail : MonoBehaviour
{
    public GameObject raft;

    void Start()
    {
    }

    void Update()
    {
    }

    public void PushRaft() {
        raft.GetComponent<Raft>().PushRaft();
    }
}
