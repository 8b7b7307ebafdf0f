/*
 * Slides the object between where it starts and an offset position at a fixed speed; DrawerState
 * flips which end it heads for and plays a sound on every call, so a drawer can reverse part-way.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Drawer : MonoBehaviour
{
    private bool isOpen;
    public float xOffset;
    public float yOffset;
    public float zOffset;
    private Vector3 startPos;
    private Vector3 endPos;

    public AudioClip drawerSnd;

    void Start()
    {
        startPos = transform.position;
        // Offsets use the object's own axes as they are at Start: xOffset runs along forward,
        // zOffset along right and yOffset along up.
        endPos = startPos + transform.forward * xOffset + transform.right * zOffset + transform.up * yOffset;
    }

    void Update()
    {
        if (isOpen == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, endPos, Time.deltaTime * 2);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, startPos, Time.deltaTime * 2);
        }
    }

    public void DrawerState()
    {
        isOpen = !isOpen;
        GetComponent<AudioSource>().PlayOneShot(drawerSnd, 2f);
    }
}
