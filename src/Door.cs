/*
 * Animates a hinged door between its starting local rotation and an offset open rotation, easing
 * toward the target each frame. DoorState is the interaction entry point: it toggles open when
 * unlocked, otherwise it plays a knock with a three-second cooldown or a locked sound. Optional
 * bunker handles turn 90 degrees about x along with the door. isBoomed makes the close sound play
 * once, when a door that was opened swings back to within one degree of its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour
{
    public bool open;
    public float smooth = 2f;
    public float openXAngle;
    public float openYAngle;
    public float openZAngle;
    public AudioClip[] doorOpen;
    public AudioClip[] doorClose;
    public AudioClip[] doorCreak;
    public AudioClip doorClosed;
    public AudioClip doorKnock;
    public bool isGlassDoor;
    /// <summary>
    /// Starts true so that a door that has never been opened makes no close sound.
    /// </summary>
    bool isBoomed = true;
    public GameObject bunkerHandle;
    public GameObject bunkerHandle2;
    public bool isClosed;
    public bool isKnocking;
    bool isKnockTimer;
    public bool isForHit;

    Quaternion startDoorRot;
    Quaternion targetRotation;
    Quaternion startHandleRot;
    Quaternion targetHandleRot;

    void Start()
    {
        startDoorRot = transform.localRotation;

        if (bunkerHandle != null)
        {
            startHandleRot = bunkerHandle.transform.localRotation;
            // The handle target is the start rotation minus 90 degrees on x; bunkerHandle2 uses
            // this same target, which is taken from the first handle.
            targetHandleRot = Quaternion.Euler(bunkerHandle.transform.localRotation.eulerAngles.x - 90f, bunkerHandle.transform.localRotation.eulerAngles.y, bunkerHandle.transform.localRotation.eulerAngles.z);
        }
    }
    public void DoorState()
    {
        if (!isClosed)
        {
            // The toggle also works mid-swing, so the door reverses from wherever it is.
            open = !open;
            if (open)
            {
                GetComponent<AudioSource>().PlayOneShot(doorOpen[Random.Range(0, doorOpen.Length)], 1f);
                isBoomed = false;
            }
        }
        else if (isKnocking)
        {
            if (!isKnockTimer)
            {
                isKnockTimer = true;
                StartCoroutine(KnockingTimer());
                GetComponent<AudioSource>().PlayOneShot(doorKnock, 0.35f);
            }
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(doorClosed, 1f);
        }
    }

    void Update()
    {
        if (open)
        {
            Quaternion targetRotation = Quaternion.Euler(startDoorRot.eulerAngles.x + openXAngle, startDoorRot.eulerAngles.y + openYAngle, startDoorRot.eulerAngles.z + openZAngle);
            // Slerp with t = smooth * 2 * deltaTime covers a fixed fraction of the remaining angle
            // each frame: smooth 2 at 60 fps gives about 0.067, so the motion slows as it nears
            // the target.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, smooth * 2 * Time.deltaTime);

            if (bunkerHandle != null)
            {
                bunkerHandle.transform.localRotation = Quaternion.Slerp(bunkerHandle.transform.localRotation, targetHandleRot, smooth * 2 * Time.deltaTime);
            }
            if (bunkerHandle2 != null)
            {
                bunkerHandle2.transform.localRotation = Quaternion.Slerp(bunkerHandle2.transform.localRotation, targetHandleRot, smooth * 2 * Time.deltaTime);
            }
        }
        else
        {
            // Closing depends on the tag: CarDoor closes quickly with t = 15 * deltaTime, Door
            // closes at the normal rate, and a door with any other tag does not rotate back.
            // Handles are returned only for Door.
            if (gameObject.tag == "CarDoor")
            {
                transform.localRotation = Quaternion.Slerp(transform.localRotation, startDoorRot, 15f * Time.deltaTime);
            }
            if (gameObject.tag == "Door")
            {
                transform.localRotation = Quaternion.Slerp(transform.localRotation, startDoorRot, smooth * 2 * Time.deltaTime);//Для дверей
                if (bunkerHandle != null)
                {
                    bunkerHandle.transform.localRotation = Quaternion.Slerp(bunkerHandle.transform.localRotation, startHandleRot, smooth * 2 * Time.deltaTime);//Для ручек
                }
                if (bunkerHandle2 != null)
                {
                    bunkerHandle2.transform.localRotation = Quaternion.Slerp(bunkerHandle2.transform.localRotation, startHandleRot, smooth * 2 * Time.deltaTime);//Для ручек
                }
            }
            if (!isBoomed)
            {
                // Uses a 1-degree window because Slerp approaches startDoorRot but may never reach
                // it exactly.
                if (Quaternion.Angle(transform.localRotation, startDoorRot) < 1)
                {
                    isBoomed = true;
                    GetComponent<AudioSource>().PlayOneShot(doorClose[Random.Range(0, doorClose.Length)], 1f);
                }
            }
        }
    }
    public void CloseDoor()
    {
        open = false;
    }
    public void LockDoor()
    {
        // Setting open to false first makes a locked door swing shut before later DoorState calls
        // knock or play the locked sound.
        CloseDoor();
        isClosed = true;
    }
    public void UnlockDoor()
    {
        isClosed = false;
    }
    IEnumerator KnockingTimer()
    {
        yield return new WaitForSeconds(3f);
        isKnockTimer = false;
    }
}
