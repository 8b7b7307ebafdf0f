/*
 * Moves a raft in fixed steps along its local -X axis and turns it in place, easing toward target
 * values every frame. PushRaft and RotateRaft set a target and parent the player to the raft. They
 * then block further commands through isBlow until Update finds the raft close enough and releases
 * the player. While turning, one paddle swings out and then eases back to rest.
 */
using StarterAssets;
using Unity.VisualScripting;
using UnityEngine;

public class Raft : MonoBehaviour
{
    private GameObject player;
    public GameObject rightPaddle;
    public GameObject leftPaddle;
    private int farSteps;
    private float newY;
    private Quaternion targetRotation;
    private Quaternion rPaddleTargetRot;
    private Quaternion lPaddleTargetRot;
    private Vector3 endPos;
    private Vector3 targetEulerAngles;
    private bool isBlow = true;
    private bool isStraight = true;
    private bool isRightPaddle = false;
    private bool isLeftPaddle = false;
    private bool isWater;
    private bool isRotating;
    private Ray raftRay;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        targetRotation = transform.rotation;
        targetEulerAngles = transform.eulerAngles;
        rPaddleTargetRot = rightPaddle.transform.localRotation;
        lPaddleTargetRot = leftPaddle.transform.localRotation;
        endPos = transform.position;
    }

    void Update() {
        // Lerp by deltaTime * 2 closes a share of the remaining gap each frame. The raft therefore
        // slows near the target, and arrival is judged by the 0.05-unit and 3-degree thresholds.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 2);
        transform.position = Vector3.Lerp(transform.position, endPos, Time.deltaTime * 2);
        if(isBlow == false && Vector3.Distance(transform.position, endPos) < 0.05f && Quaternion.Angle(transform.rotation, targetRotation) < 3) {
            UnfreezePlayer();
            isBlow = true;
        }

        if(isRightPaddle == false) {
            rightPaddle.transform.localRotation = Quaternion.Slerp(rightPaddle.transform.localRotation, rPaddleTargetRot, Time.deltaTime * 2);
        }
        else {
            // The active paddle spins at -50 degrees per second until it is over 20 degrees from
            // rest, then eases back.
            rightPaddle.transform.Rotate(-50 * Time.deltaTime, 0, 0);
            if(Quaternion.Angle(rightPaddle.transform.localRotation, rPaddleTargetRot) > 20f) {
                isRightPaddle = false;
            }
        }
        if(isLeftPaddle == false) {
            leftPaddle.transform.localRotation = Quaternion.Slerp(leftPaddle.transform.localRotation, lPaddleTargetRot, Time.deltaTime * 2);
        }
        else {
            leftPaddle.transform.Rotate(-50 * Time.deltaTime, 0, 0);
            if(Quaternion.Angle(leftPaddle.transform.localRotation, lPaddleTargetRot) > 20f) {
                isLeftPaddle = false;
            }
        }
    }

    void FixedUpdate() {
    }

    public void RotateRaft(float angle) {
        if(isBlow == true) {
            isBlow = false;
            // A negative angle swings the right paddle, and any other angle swings the left. Each
            // turn flips isStraight, which reverses how pushes count.
            if(angle < 0) {
                isRightPaddle = true;
            }
            else {
                isLeftPaddle = true;
            }
            targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x, targetRotation.eulerAngles.y + angle, targetRotation.eulerAngles.z);
            isStraight = !isStraight;
            FreezePlayer();
        }
    }

    public void PushRaft() {
        if(isBlow == true) {
            // farSteps stays within 0..5. For example, five pushes reach 5 and stop, and after a
            // turn five pushes bring it back to 0.
            if((isStraight == true && farSteps < 5) || (isStraight == false && farSteps > 0)) {
                isBlow = false;
                FreezePlayer();
                // The target lies 53.8 units along the raft's current -X axis.
                endPos = transform.position - transform.right * 53.8f;
                if(isStraight == true) {
                    farSteps++;
                }
                else {
                    farSteps--;
                }
            }
        }
    }

    private void FreezePlayer() {
        player.transform.parent = gameObject.transform;
    }

    private void UnfreezePlayer() {
        player.transform.parent = null;
    }

    void OnTriggerEnter(Collider other) {
    }
}
