/*
 * Turns a tap on and off and, for a bath tap, fills or drains the bath water. WaterJetState flips
 * the on state, shows or hides the jet, and plays or pauses the audio. Update then moves and
 * scales the bathWater object each frame, and GetIsReady reports whether it has reached the full
 * level.
 */
using UnityEngine;

public class WaterTap : MonoBehaviour
{
    public GameObject waterJet;
    public GameObject bathWater;
    public AudioClip waterTap;
    private bool isOn;
    public bool isBath;
    private bool isReady;
    void Start()
    {
        waterJet.active = false;
        GetComponent<AudioSource>().clip = waterTap;
    }

    // Update is called once per frame
    void Update()
    {
        if (isBath)
        {
            if (isOn)
            {
                // Rising at 0.01 units per second, a level going from 0 to 0.32 takes 32 seconds;
                // isReady is set once it reaches 0.32.
                if (bathWater.transform.localPosition.y < 0.32f)
                {
                    bathWater.transform.localPosition = new Vector3(
                    bathWater.transform.localPosition.x,
                    bathWater.transform.localPosition.y + (0.01f * Time.deltaTime),
                    bathWater.transform.localPosition.z);

                    if(bathWater.transform.localPosition.y >= 0.32f)
                    {
                        isReady = true;
                    }
                }

                // Scale grows by 0.00356 per second on each axis, so going from 1 to 1.09 takes
                // about 25 seconds.
                if (bathWater.transform.localScale.y < 1.09f)
                {
                    bathWater.transform.localScale += new Vector3(
                    0.00356f * Time.deltaTime,
                    0.00356f * Time.deltaTime,
                    0.00356f * Time.deltaTime);
                }
                
            }
            else
            {
                if (bathWater.transform.localPosition.y > 0)
                {
                    bathWater.transform.localPosition = new Vector3(
                    bathWater.transform.localPosition.x,
                    bathWater.transform.localPosition.y - (0.01f * Time.deltaTime),
                    bathWater.transform.localPosition.z);
                    // isReady clears once the level drops to 0.31, a little below the 0.32 fill
                    // mark.
                    if (bathWater.transform.localPosition.y <= 0.31f)
                    {
                        isReady = false;
                    }
                }
                    // While draining, the scale shrinks back until its y value is no longer above
                    // 1.
                    if (bathWater.transform.localScale.y > 1)
                    {
                        bathWater.transform.localScale -= new Vector3(
                        0.00356f * Time.deltaTime,
                        0.00356f * Time.deltaTime,
                        0.00356f * Time.deltaTime);
                    }
                
            }
        }
    }
    public void WaterJetState()
    {
        isOn = !isOn;
        if (isOn)
        {
            waterJet.active = true;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            waterJet.active = false;
            GetComponent<AudioSource>().Pause();
        }
        
    }
    /// <summary>
    /// True from the moment the level reaches 0.32 until draining takes it to 0.31 or below; only
    /// changes when isBath is set.
    /// </summary>
    public bool GetIsReady()
    {
        return isReady;
    }
}
