using UnityEngine;

public class Paddle : MonoBehaviour
{

    public GameObject raft;
    public GameObject paddle;
    public float angle;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void RotateRaft()
    {
        raft.GetComponent<Raft>().RotateRaft(angle);
    }
}
