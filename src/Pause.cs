/*
 * Freezes and resumes play by setting Time.timeScale, the cursor lock, the player's controllers
 * and AudioListener.pause, and exposes isPause so scripts such as OldKey can skip input. Start
 * resets all of these so a scene never begins paused, leaving the cursor free only in MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    public GameObject player;
    public GameObject mainCamera;
    public GameObject weaponCamera;
    public bool isPause;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces whatever was assigned to player in the inspector.
        player = GameObject.FindGameObjectWithTag("Player");
        Time.timeScale = 1.0f;
        if (Application.loadedLevelName != "MainMenu")
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        if (Application.loadedLevelName == "MainMenu")
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        AudioListener.pause = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PauseOn()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Time.timeScale = 0;
        player.GetComponent<StarterAssets.FirstPersonController>().enabled = false;
        player.GetComponent<CharacterController>().enabled = false;
        AudioListener.pause = true;
        isPause = true;
    }

    public void PauseOff()
    {

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Time.timeScale = 1;
        // MotorBoat disables these controllers while the player is aboard, so they are turned back
        // on only when the PlayerParams on this same GameObject says the player isn't in a
        // vehicle.
        if(!gameObject.GetComponent<PlayerParams>().isInCar)
        {
            player.GetComponent<StarterAssets.FirstPersonController>().enabled = true;
            player.GetComponent<CharacterController>().enabled = true;
        }

        AudioListener.pause = false;
        isPause = false;
    }
}
