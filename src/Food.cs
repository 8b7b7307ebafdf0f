/*
 * Food that must be heated before it can be eaten: Heating counts down about five seconds of
 * accumulated calls, then marks the item warm and updates its label, and Eat works only once it is
 * warm.
 */
using UnityEngine;
using UnityEngine.UI;

public class Food : MonoBehaviour
{
    private GameObject gameScripts;
    private float heatTime = 5f;
    private bool isCold = true;

    public GameObject textObj;

    public AudioClip eating;

    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    void Update()
    {
        
    }

    public void Heating()
    {
        if (isCold == true)
        {
            // Uses frame time, so the countdown only matches real seconds while Heating is called
            // every frame.
            heatTime -= 1 * Time.deltaTime;
            if (heatTime <= 0)
            {
                isCold = false;
                textObj.GetComponent<Text>().text = "Warm";
            }
        }
        
    }

    public void Eat()
    {
        if (isCold == false)
        {
            gameScripts.GetComponent<AudioSource>().PlayOneShot(eating, 1.8f);
            Destroy(this.gameObject);
        } 
    }
}
