/*
 * While the player is on foot, picks one of three virtual cameras each frame from the player's
 * move input, grounding and sprint state, and plays footstep clips on a timer. Nothing here runs
 * while PlayerParams reports that the player is in a car.
 */
using UnityEngine;
using StarterAssets;

public class CamMoving : MonoBehaviour
{
    GameObject gameScripts;
    GameObject player;
    public GameObject vCamIdle;
    public GameObject vCamWalk;
    public GameObject vCamRun;
    public AudioClip[] steps;
    float stepTimer;
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameScripts.GetComponent<PlayerParams>().isInCar)
        {
            // Walk and run are cleared every frame so that only the camera chosen below stays on;
            // vCamIdle is not cleared here.
            HideVCams();
            if (player.GetComponent<StarterAssetsInputs>().move.x == 0 &&  player.GetComponent<StarterAssetsInputs>().move.y == 0) //Idle
            {
                vCamIdle.active = true;
                stepTimer = 0;
            }
            else
            {
                if (player.GetComponent<CharacterController>().enabled && player.GetComponent<FirstPersonController>().Grounded)
                {
                    // A footstep plays when stepTimer wraps back to 0: walking resets it at 0.35 s
                    // and sprinting at 0.25 s, so at 60 fps a walk step sounds about every 21
                    // frames. Coming from idle, the timer is already above 0 after this line, so
                    // the first step waits a full interval.
                    stepTimer += 1 * Time.deltaTime;
                    if (player.GetComponent<StarterAssetsInputs>().sprint)//Sprint
                    {
                        vCamRun.active = true;
                        if (stepTimer >= 0.25f)
                        {
                            stepTimer = 0;
                        }
                    }
                    else //Walk
                    {
                        vCamWalk.active = true;
                        if (stepTimer >= 0.35f)
                        {
                            stepTimer = 0;
                        }
                    }
                    if (stepTimer == 0)
                    {
                        GetComponent<AudioSource>().PlayOneShot(steps[UnityEngine.Random.Range(0, steps.Length)], 0.7f);
                    }
                }
                else //Idle
                {
                    vCamIdle.active = true;
                }
            }
        }
    }

    void HideVCams()
    {
        vCamWalk.active = false;
        vCamRun.active = false;
    }
    void StepSoundsPlay()
    {
        GetComponent<AudioSource>().PlayOneShot(steps[UnityEngine.Random.Range(0, steps.Length)], 1f);
    }
}
