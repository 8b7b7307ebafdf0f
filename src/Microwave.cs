/*
 * Simulates a microwave timer. While idle, MWLeft and MWRight set minutes and seconds in 10-second
 * steps. MWPlay starts the countdown only when the Door is not open and locks it through isClosed.
 * On each frame of the countdown, Heating is called on every Food object in the list that
 * OnTriggerEnter and OnTriggerExit maintain. At 0:00 it stops, plays finish and unlocks the door.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Microwave : MonoBehaviour
{
    public GameObject door;
    public List<GameObject> trigObjects = new List<GameObject>();

    public Text mwText;

    private int minutes;
    private float seconds;

    public AudioClip beep;
    public AudioClip noise;
    public AudioClip finish;

    private bool isPlay;

    // Start is called before the first frame update
    void Start()
    {
        UpdateText();
    }
    
    // Update is called once per frame
    void Update()
    {
        if(isPlay == true){
            seconds -= 1 * Time.deltaTime;
            for(int i = 0; i < trigObjects.Count; i++){
                // Entries compare equal to null once a tracked object is destroyed, so those are
                // skipped.
                if(trigObjects[i] != null){
                    trigObjects[i].GetComponent<Food>().Heating();
                }
            }
            if(seconds <= 0){
                if(minutes <= 0){
                    seconds = 0;
                    isPlay = false;
                    GetComponent<AudioSource>().Stop();
                    GetComponent<AudioSource>().PlayOneShot(finish, 1f);
                    door.GetComponent<Door>().isClosed = false;
                }else{
                    // Borrows a minute: for example, 1:00 drops to -0.02 seconds and becomes
                    // 0:59.98.
                    seconds += 60;
                    minutes--;
                }
            }
        }
    }

    void FixedUpdate(){
        if(isPlay == true){
            UpdateText();
        }
    }

    public void MWLeft(){
        if(isPlay == false){
            seconds -= 10;
            if(seconds < 0){
                seconds = 0;
                // Stepping below zero borrows a minute, so 1:00 becomes 0:50, while 0:05 clamps to
                // 0:00.
                if(minutes > 0){
                    seconds = 50;
                    minutes--;
                }
            }
            UpdateText();
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(beep, 1f);
        }
    }

    public void MWRight(){
        if(isPlay == false){
            // Seconds stop growing from 5:00, so the timer tops out at five minutes. Reaching 60
            // resets seconds to 0 and adds a minute, so 4:50 becomes 5:00.
            if(minutes < 5){
                seconds += 10;
            }
            if(seconds >= 60){
                seconds = 0;
                minutes++;
            }
            UpdateText();
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(beep, 1f);
        }
    }

    public void MWPlay(){
        if(isPlay == false && door.GetComponent<Door>().open == false){
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = noise;
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().PlayOneShot(beep, 1f);
            door.GetComponent<Door>().isClosed = true;
            isPlay = true;
        }
    }

    public void MWStop(){
        // A press while running pauses and keeps the remaining time, and a press while idle clears
        // it. The door unlocks either way.
        if(isPlay == true){
            isPlay = false;
        }else{
            seconds = 0;
            minutes = 0;
        }
        UpdateText();
        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().PlayOneShot(beep, 1f);
        door.GetComponent<Door>().isClosed = false;
    }

    void UpdateText(){
        // Seconds are truncated and zero-padded, so 59.98 seconds with no minutes shows as 0:59.
        mwText.text = minutes.ToString() + ":" + ((int)seconds).ToString("00");
    }

    void OnTriggerEnter(Collider other){
        if(other.GetComponent<Food>()){
            ObjAdd(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other){
        ObjRemove(other.gameObject);
    }

    public void ObjAdd(GameObject obj){
			trigObjects.Add(obj);
    }

    public void ObjRemove(GameObject obj){
        for(int i = 0; i < trigObjects.Count; i++){
            if(trigObjects[i] == obj){
                trigObjects.RemoveAt(i);
            }
        }
    }
}
