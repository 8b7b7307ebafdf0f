/*
 * On left-click, casts a 2-unit ray forward from this object and attaches a hit DragObj to the
 * joint's SpringJoint or a hit HitBox to its HingeJoint; releasing the button detaches both.
 */
using UnityEngine;

public class DragRigidbody : MonoBehaviour
{
    GameObject scripts;
    GameObject player;
    public GameObject joint;
    GameObject obj;
    Ray camRay;
    // Start is called before the first frame update
    void Start()
    {
        scripts = GameObject.FindGameObjectWithTag("Scripts");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // The ray's reach comes from the 2f distance passed to Raycast, not from scaling this
        // direction.
        camRay = new Ray(transform.position, transform.TransformDirection(Vector3.forward) * 2f);
        
        RaycastHit hit;
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (Physics.Raycast(camRay, out hit, 2f))
            {
                if (hit.collider.tag == "DragObj")
                {
                    // isKinematic is cleared so the joint can pull the body; it is not set back on
                    // release.
                    hit.collider.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    obj = hit.collider.gameObject;
                    joint.GetComponent<SpringJoint>().connectedBody = obj.GetComponent<Rigidbody>();
                }
                if (hit.collider.tag == "HitBox")
                {
                    hit.collider.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    obj = hit.collider.gameObject;
                    joint.GetComponent<HingeJoint>().connectedBody = obj.GetComponent<Rigidbody>();
                }
            }
        }
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            // Both joints are cleared, whichever one held the object.
            joint.GetComponent<SpringJoint>().connectedBody = null;
            joint.GetComponent<HingeJoint>().connectedBody = null;
        }
    }
}
