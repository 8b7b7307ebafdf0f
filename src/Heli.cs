/*
 * Flies a helicopter the player boards. GetIn and GetOut switch the player between first-person
 * control and a chase camera, parenting the player to playerSpawn while inside. Update always
 * turns W/S and A/D into a target pitch and roll, and spins the rotors only while occupied.
 * FixedUpdate, also only while occupied, applies thrust, yaw torque and lift and eases the body
 * toward that pitch and roll.
 */
using UnityEngine;

public class Heli : MonoBehaviour
{
	private GameObject gameScripts;
	private GameObject player;
	private GameObject mainCamera;
	private GameObject carVCamera;
    public Transform playerSpawn;
    public Transform cameraPos;
    public Transform mainRotor;
    public Transform tailRotor;

    public float heliSpeed;

    /// <summary>
    /// Target pitch and roll in degrees. xRot is -20 with W, 20 with S and 0 with neither or both;
    /// zRot is -10 with A, 10 with D and 0 otherwise.
    /// </summary>
    private float xRot;
	private float zRot;

    private bool isInHeli;
    
    private Rigidbody rb;


    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
		player = GameObject.FindGameObjectWithTag("Player");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		carVCamera = GameObject.FindGameObjectWithTag("CarVCamera");

        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(isInHeli == true && Input.GetKeyDown(KeyCode.E)){
            GetOut();
        }

        if(isInHeli == true){
            mainRotor.transform.Rotate(Vector3.forward * 1000 * Time.deltaTime);
            tailRotor.transform.Rotate(Vector3.forward * 1000 * Time.deltaTime);
        }

        // The paired checks settle on one value. Holding only W gives -20 here, and the S block
        // leaves it because its else branch needs W to be up; holding both ends at 0 from the last
        // check.
        if(Input.GetKey(KeyCode.W)){
			xRot = -20;
		}else
		if(Input.GetKey(KeyCode.S) == false){
			xRot = 0;
		}

		if(Input.GetKey(KeyCode.S)){
			xRot = 20;
		}else
		if(Input.GetKey(KeyCode.W) == false){
			xRot = 0;
		}

		if(Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.S)){
			xRot = 0;
		}

		if(Input.GetKey(KeyCode.A)){
			zRot = -10;
		}else
		if(Input.GetKey(KeyCode.D) == false){
			zRot = 0;
		}

		if(Input.GetKey(KeyCode.D)){
			zRot = 10;
		}else
		if(Input.GetKey(KeyCode.A) == false){
			zRot = 0;
		}

		if(Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.D)){
			zRot = 0;
		}
    }

    void FixedUpdate()
    {
        if(isInHeli == true){
            if(Input.GetKey(KeyCode.W)){
                // W pushes toward local -Z and S toward local +Z, both with heliSpeed as the
                // magnitude.
                rb.AddRelativeForce(Vector3.forward * -heliSpeed);
            }

            if(Input.GetKey(KeyCode.S)){
                rb.AddRelativeForce(Vector3.forward * heliSpeed);
            }

            if(Input.GetKey(KeyCode.A)){
                // Yaw torque is an impulse about world up, applied on every physics step while A
                // or D is held.
                rb.AddTorque(Vector3.up * -18f, ForceMode.Impulse);
            }

            if(Input.GetKey(KeyCode.D)){
                rb.AddTorque(Vector3.up * 18f, ForceMode.Impulse);
            }
            
            if(Input.GetKey(KeyCode.Space)){
                rb.AddForce(Vector3.up * heliSpeed);
            }

            // Eases toward the target pitch and roll while keeping the current yaw. With a 0.02 s
            // fixed step, t is 0.04, so each step closes 4% of the gap.
            rb.MoveRotation(Quaternion.Lerp(transform.rotation, Quaternion.Euler(xRot, transform.rotation.eulerAngles.y, zRot), 2 * Time.fixedDeltaTime));
        }
    }

    public void GetIn(){
        if(isInHeli == false){
            isInHeli = true;
            gameScripts.GetComponent<PlayerParams>().isInCar = true;
            gameScripts.GetComponent<Weapons>().ChangeWeapon(0);
            player.transform.position = playerSpawn.transform.position;
            player.transform.parent = playerSpawn.transform;

            // Both player movers are turned off so neither moves the player away from playerSpawn
            // while parented.
            player.GetComponent<StarterAssets.FirstPersonController>().enabled = false;
			player.GetComponent<CharacterController>().enabled = false;
            carVCamera.GetComponent<Cinemachine.CinemachineFreeLook>().Priority = 12;
			carVCamera.GetComponent<Cinemachine.CinemachineFreeLook>().Follow = cameraPos;
            carVCamera.GetComponent<Cinemachine.CinemachineFreeLook>().LookAt = cameraPos;

            mainCamera.GetComponent<Toggler>().enabled = false;

            GetComponent<AudioSource>().Play();
        }
    }

    public void GetOut(){
        isInHeli = false;
        gameScripts.GetComponent<PlayerParams>().isInCar = false;
        gameScripts.GetComponent<Weapons>().ChangeWeapon(0);
        player.transform.position = playerSpawn.transform.position;
		player.transform.parent = null;
        // Keeps only yaw, so the player comes out upright even if the helicopter was tilted.
        player.transform.rotation = Quaternion.Euler(0, player.transform.rotation.eulerAngles.y, 0);

        player.GetComponent<StarterAssets.FirstPersonController>().enabled = true;
		player.GetComponent<CharacterController>().enabled = true;
        carVCamera.GetComponent<Cinemachine.CinemachineFreeLook>().Priority = 0;
        carVCamera.GetComponent<Cinemachine.CinemachineFreeLook>().Follow = null;
        carVCamera.GetComponent<Cinemachine.CinemachineFreeLook>().LookAt = null;

        mainCamera.GetComponent<Toggler>().enabled = true;

        GetComponent<AudioSource>().Stop();
    }
}
