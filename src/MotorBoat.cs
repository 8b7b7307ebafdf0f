/*
 * Drives a player-controlled motorboat with Rigidbody physics and handles boarding and leaving it.
 * GetInBoat parks the player on playerSpawn, disables its controllers and raises a Cinemachine
 * free-look camera that follows cameraPos; GetOutOfBoat reverses those steps. While isInBoat and
 * isEngine are both set, Update swaps idle and drive audio and the foam effect on W/S presses, and
 * FixedUpdate applies thrust, pitch and yaw forces. The PlayerParams.isInCar flag set here is read
 * by other scripts, such as Pause and People.
 */
using Cinemachine;
using StarterAssets;
using UnityEngine;

public class MotorBoat : MonoBehaviour
{
    GameObject gameScripts;
    GameObject player;
    GameObject mainCamera;
    GameObject carVCamera;
    public GameObject foam;
    public Transform playerSpawn;
    public Transform cameraPos;
    public Transform cOfMass;
    public Transform motor;
    public Transform forcePos;
    public float boatSpeed;
    int steer;
    bool isInBoat;
    bool isEngine;
    /// <summary>
    /// Taken by index in Start, so the GameObject needs at least three AudioSource components, in
    /// drive, idle, hit order.
    /// </summary>
    AudioSource driveAudio, idleAudio, hitAudio;
    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        player = GameObject.FindGameObjectWithTag("Player");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        carVCamera = GameObject.FindGameObjectWithTag("CarVCamera");
        
        AudioSource[] sources = GetComponents<AudioSource>();
        driveAudio = sources[0];
        idleAudio = sources[1];
        hitAudio = sources[2];

        rb = GetComponent<Rigidbody>();
        rb.centerOfMass = cOfMass.localPosition;
        isEngine = true;

        // Detached from the boat so it doesn't inherit the boat's roll and pitch; Update copies
        // only the position back each frame.
        cameraPos.transform.parent = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (isInBoat && Input.GetKeyDown(KeyCode.E))
        {
            GetOutOfBoat();
        }

        if (isInBoat && isEngine)
        {

#region Stereo
            if (Input.GetKeyDown(KeyCode.W))
            {
                idleAudio.Stop();
                driveAudio.Play();
                if (!foam.active)
                {
                    foam.active = true;
                }
            }
            // Releasing W returns to idle only if S isn't still held, and the S branch below
            // mirrors this, so switching keys keeps the drive sound and foam on.
            if (Input.GetKeyUp(KeyCode.W) && !Input.GetKey(KeyCode.S))
            {
                    idleAudio.Play();
                    driveAudio.Stop();
                    foam.active = false;
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                idleAudio.Stop();
                driveAudio.Play();
                if (!foam.active)
                {
                    foam.active = true;
                }
            }
            if (Input.GetKeyUp(KeyCode.S) && !Input.GetKey(KeyCode.W))
            {
                    idleAudio.Play();
                    driveAudio.Stop();
                    foam.active = false;
            }
#endregion

        }

        cameraPos.transform.position = transform.position;

    }

    void FixedUpdate()
    {
        // Every physics step eases the X tilt back toward zero while keeping yaw and Z; at a
        // fixedDeltaTime of 0.02 the blend factor is 0.04 per step.
        rb.MoveRotation(Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), 2 * Time.fixedDeltaTime));

        if (isInBoat && isEngine)
        {
#region DriveForce
            if (Input.GetKey(KeyCode.W))
            {
                if (rb.velocity.magnitude < 15)
                {
                    // Thrust goes along local +X, so the model's forward is its right axis; it is
                    // added only below speed 15, while reverse uses two-thirds of boatSpeed and
                    // stops at 4.5.
                    rb.AddRelativeForce(Vector3.right * boatSpeed);
                }
                // eulerAngles.z is in the 0 to 360 range, so this nose torque is added only while
                // Z lies between 0 and 5 degrees.
                if (transform.rotation.eulerAngles.z < 5)
                {
                    rb.AddRelativeTorque(Vector3.forward * 450);
                }
            }
            if (Input.GetKey(KeyCode.S))
            {
                if (rb.velocity.magnitude < 4.5f)
                {
                    rb.AddRelativeForce(Vector3.right * (-boatSpeed / 1.5f));
                }
            }
#endregion
#region TurnForce
            if (Input.GetKey(KeyCode.A))
            {
                // Above speed 1 the hull leans toward 20 degrees on X; the D branch leans toward
                // -20.
                if (rb.velocity.magnitude > 1)
                {
                    rb.MoveRotation(Quaternion.Lerp(transform.rotation, Quaternion.Euler(20, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), 2 * Time.fixedDeltaTime));
                }
                if (rb.angularVelocity.magnitude < 1)
                {
                    // Yaw torque grows with speed below 5 and is fixed beyond: at speed 3 it is
                    // 900, from 5 up it is 1500, and none is added once angular speed reaches 1
                    // rad/s.
                    if (rb.velocity.magnitude < 5)
                    {
                        rb.AddRelativeTorque(Vector3.up * -rb.velocity.magnitude * 300);
                    }
                    else
                    {
                        rb.AddRelativeTorque(Vector3.up * -1500);
                    }
                }
            }

            if (Input.GetKey(KeyCode.D))
            {
                if (rb.velocity.magnitude > 1)
                {
                    rb.MoveRotation(Quaternion.Lerp(transform.rotation, Quaternion.Euler(-20, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), 2 * Time.fixedDeltaTime));
                }

                if (rb.angularVelocity.magnitude < 1)
                {
                    if (rb.velocity.magnitude < 5)
                    {
                        rb.AddRelativeTorque(Vector3.up * rb.velocity.magnitude * 300);
                    }
                    else
                    {
                        rb.AddRelativeTorque(Vector3.up * 1500);
                    }
                }
            }
#endregion
        }
    }

    public void GetInBoat()
    {
        // Guarded so a second call while aboard doesn't reparent the player again; GetOutOfBoat
        // runs its steps without such a check.
        if (!isInBoat)
        {
            isInBoat = true;
            gameScripts.GetComponent<PlayerParams>().isInCar = true;
            gameScripts.GetComponent<Weapons>().ChangeWeapon(0);
            player.transform.position = playerSpawn.transform.position;
            // Parenting with the controllers disabled lets the player ride along with the boat
            // instead of being moved by its own controller.
            player.transform.parent = playerSpawn.transform;
            player.GetComponent<FirstPersonController>().enabled = false;
            player.GetComponent<CharacterController>().enabled = false;
            // Cinemachine makes the highest-priority virtual camera live, so 12 brings this camera
            // in and setting 0 on exit drops it back.
            carVCamera.GetComponent<CinemachineFreeLook>().Priority = 12;
            carVCamera.GetComponent<CinemachineFreeLook>().Follow = cameraPos;
            carVCamera.GetComponent<CinemachineFreeLook>().LookAt = cameraPos;
            mainCamera.GetComponent<Toggler>().enabled = false;
        }
    }

    public void GetOutOfBoat()
    {
        isInBoat = false;
        idleAudio.Play();
        driveAudio.Stop();
        foam.active = false;
        gameScripts.GetComponent<PlayerParams>().isInCar = false;
        gameScripts.GetComponent<Weapons>().ChangeWeapon(0);
        player.transform.position = playerSpawn.transform.position;
        player.transform.parent = null;
        // Keeps only the yaw so the player stands upright after riding on a tilted hull.
        player.transform.rotation = Quaternion.Euler(0, player.transform.rotation.eulerAngles.y, 0);
        player.GetComponent<FirstPersonController>().enabled = true;
        player.GetComponent<CharacterController>().enabled = true;
        carVCamera.GetComponent<CinemachineFreeLook>().Priority = 0;
        carVCamera.GetComponent<CinemachineFreeLook>().Follow = null;
        carVCamera.GetComponent<CinemachineFreeLook>().LookAt = null;
        mainCamera.GetComponent<Toggler>().enabled = true;
    }
}
