/*
 * Records where every pin and the ball start, so that PinsReset can put them all back and stop
 * their motion, and each new throw begins from the same layout. pinsStartPos and pinsStartRot are
 * indexed like pins, so the pins array must not change length or order after Start.
 */
using UnityEngine;

public class Bowling : MonoBehaviour
{
    public GameObject[] pins;
    public GameObject ball;
    Vector3[] pinsStartPos;
    Vector3 ballStartPos;
    Quaternion[] pinsStartRot;
    Quaternion ballStartRot;

    // Start is called before the first frame update
    void Start()
    {
        pinsStartPos = new Vector3[pins.Length];
        pinsStartRot = new Quaternion[pins.Length];
        for (int i = 0; i < pins.Length; i++)
        {
            pinsStartPos[i] = pins[i].transform.position;
            pinsStartRot[i] = pins[i].transform.rotation;
        }
        ballStartPos = ball.transform.position;
        ballStartRot = ball.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PinsReset()
    {
        for (int i = 0; i < pins.Length; i++)
        {
            pins[i].transform.position = pinsStartPos[i];
            pins[i].transform.rotation = pinsStartRot[i];
            // Zeroing linear and angular velocity stops a pin that was still tumbling from
            // carrying that motion past the teleport; each pin needs a Rigidbody here.
            pins[i].GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            pins[i].GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
        }
        ball.transform.position = ballStartPos;
        ball.transform.rotation = ballStartRot;
        ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
    }
}
