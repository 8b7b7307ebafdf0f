/*
 * Drives a four-wheel car from keyboard input while isInCar is set. Each frame the visible wheel
 * meshes follow their WheelCollider poses, S and W apply motor torque, A and D steer the first two
 * wheels, and Space brakes. Engine audio swaps between idle and drive loops as the drive keys go
 * down and up. Collisions while occupied play a hit sound and shake the camera through
 * PlayerParams, with a one-second cooldown. isInCar is set from outside, as DoorTrigger does, and
 * LeaveCar is called on exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Car : MonoBehaviour
{
    GameObject gameScripts;
    /// <summary>
    /// Indices 0 and 1 are the steered wheels; each collider transform must carry a WheelCollider
    /// and match the mesh at the same index.
    /// </summary>
    public Transform[] wheelColliders = new Transform[4];
    public Transform[] wheelMeshes = new Transform[4];
    /// <summary>
    /// Steering lock in degrees, applied as plus or minus this value.
    /// </summary>
    int wheelsAngle = 40;

    /// <summary>
    /// Motor torque for the S key; W uses -carSpeed + 50, so a carSpeed of 300 gives -250.
    /// </summary>
    public float carSpeed;
    public bool isInCar;
    bool isEngine;
    AudioSource driveAudio;
    AudioSource idleAudio;
    AudioSource hitAudio;
    public AudioClip carHit;
    bool isHitDelay;
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        // Needs at least three AudioSource components on this object, taken in component order as
        // drive, idle and hit.
        AudioSource[] audios = GetComponents<AudioSource>();
        driveAudio = audios[0];
        idleAudio = audios[1];
        hitAudio = audios[2];
        isEngine = true;
    }

    void Update()
    {
        //Меши за коллайдерами колес бегут
        for (int i = 0; i < 4; i++)
        {
            // GetWorldPose returns the collider's suspension and spin pose, so copying it makes
            // the meshes compress and rotate with the physics wheels.
            Vector3 position; Quaternion rotation;
            wheelColliders[i].GetComponent<WheelCollider>().GetWorldPose(out position, out rotation);
            wheelMeshes[i].position = position;
            wheelMeshes[i].rotation = rotation;
        }
        if (isInCar)
        {
            if (isEngine)
            {
                if (Input.GetKey(KeyCode.S))//Едем вперед
                {
                    if (Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward) > 0)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            wheelColliders[i].GetComponent<WheelCollider>().brakeTorque = 1500;
                        }
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        wheelColliders[i].GetComponent<WheelCollider>().brakeTorque = 0;
                        wheelColliders[i].GetComponent<WheelCollider>().motorTorque = carSpeed;
                    }
                }
                // GetKeyDown fires only on the press frame, so the drive loop starts once instead
                // of restarting every frame.
                if (Input.GetKeyDown(KeyCode.S))
                {
                    idleAudio.Stop();
                    driveAudio.Play();
                }
                if (Input.GetKeyUp(KeyCode.S))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        wheelColliders[i].GetComponent<WheelCollider>().brakeTorque = 0;
                        wheelColliders[i].GetComponent<WheelCollider>().motorTorque = 0;
                    }
                    // If the other drive key is still held, the drive loop keeps playing instead
                    // of dropping back to idle.
                    if (!Input.GetKey(KeyCode.W))
                    {
                        idleAudio.Play();
                        driveAudio.Stop();
                    }
                }
                if (Input.GetKey(KeyCode.W))//Едем назад
                {
                    if (Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward) < 0)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            wheelColliders[i].GetComponent<WheelCollider>().brakeTorque = 1500;
                        }
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        wheelColliders[i].GetComponent<WheelCollider>().brakeTorque = 0;
                        wheelColliders[i].GetComponent<WheelCollider>().motorTorque = -carSpeed + 50f;
                    }
                }
                if (Input.GetKeyDown(KeyCode.W))
                {
                    idleAudio.Stop();
                    driveAudio.Play();
                }
                if (Input.GetKeyUp(KeyCode.W))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        wheelColliders[i].GetComponent<WheelCollider>().brakeTorque = 0;
                        wheelColliders[i].GetComponent<WheelCollider>().motorTorque = 0;
                    }
                    if (!Input.GetKey(KeyCode.S))
                    {
                        idleAudio.Play();
                        driveAudio.Stop();
                    }
                }

                if (Input.GetKeyDown(KeyCode.A))//Влево
                {
                    // Only the front pair steers; releasing either A or D sets them back to 0 even
                    // if the other key is still held.
                    wheelColliders[0].GetComponent<WheelCollider>().steerAngle = -wheelsAngle;
                    wheelColliders[1].GetComponent<WheelCollider>().steerAngle = -wheelsAngle;
                }
                if (Input.GetKeyUp(KeyCode.A))
                {
                    wheelColliders[0].GetComponent<WheelCollider>().steerAngle = 0;
                    wheelColliders[1].GetComponent<WheelCollider>().steerAngle = 0;
                }
                if (Input.GetKeyDown(KeyCode.D))//Вправо
                {
                    wheelColliders[0].GetComponent<WheelCollider>().steerAngle = wheelsAngle;
                    wheelColliders[1].GetComponent<WheelCollider>().steerAngle = wheelsAngle;
                }
                if (Input.GetKeyUp(KeyCode.D))
                {
                    wheelColliders[0].GetComponent<WheelCollider>().steerAngle = 0;
                    wheelColliders[1].GetComponent<WheelCollider>().steerAngle = 0;
                }

                if (Input.GetKeyDown(KeyCode.Space))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // Holding Space keeps 2000 brake torque on all wheels until release, which
                        // sets it back to 0.
                        wheelColliders[i].GetComponent<WheelCollider>().brakeTorque = 2000;
                    }
                }
                if (Input.GetKeyUp(KeyCode.Space))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        wheelColliders[i].GetComponent<WheelCollider>().brakeTorque = 0;
                    }
                }
            }
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (isInCar)
        {
            // A hit counts only above 3 units/s of relative speed, from an object whose root is
            // not this car object and whose collider is not tagged Landscape, so rolling over the
            // ground stays silent.
            if (collision.relativeVelocity.magnitude > 3f && collision.transform.root != gameObject.transform && collision.collider.tag != "Landscape" && !isHitDelay)
            {
                // The flag is set before the coroutine starts, so any further contacts within the
                // next second are ignored.
                isHitDelay = true;
                StartCoroutine(StartHitDelay());
                hitAudio.PlayOneShot(carHit, 0.5f);
                gameScripts.GetComponent<PlayerParams>().CarCamShake();
            }
        }
    }
    IEnumerator StartHitDelay()
    {
        yield return new WaitForSeconds(1f);
        isHitDelay = false;
    }
    /// <summary>
    /// Clears motor torque so the car stops driving itself once the driver leaves; steering angle
    /// and brake torque are left as they were.
    /// </summary>
    public void LeaveCar()
    {
        for (int i = 0; i < 4; i++)
        {
            wheelColliders[i].GetComponent<WheelCollider>().motorTorque = 0;
        }
        idleAudio.Stop();
    }
}
