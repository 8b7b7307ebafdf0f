/*
 * Casts a ray two units straight ahead of this object each frame to find something the player can
 * use. The first check sets isToggler when the hit object has one of the recognised tags or
 * components. Pressing E casts again and calls the action on every match. The interact sprite
 * shows only when a target is found and the game is neither paused nor the player in a car, read
 * from Pause and PlayerParams on the object tagged Scripts, which is found once in Start.
 */
using UnityEngine;

public class Toggler : MonoBehaviour
{
    private GameObject gameScripts;
    public GameObject interactSprite;
    /// <summary>
    /// Public flag rewritten every frame; true only while a recognised interactable is within 2
    /// units ahead.
    /// </summary>
    public bool isToggler;
    private Ray camRay;
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame from the current position and forward direction, so the ray follows
        // this object's movement and turning.
        camRay = new Ray(transform.position, transform.TransformDirection(Vector3.forward) * 1);
        RaycastHit hit;
        // Only hits within 2 units count; a miss or an unrecognised object clears isToggler.
        if (Physics.Raycast(camRay, out hit, 2))
        {
            // This list has to stay in step with the E-key actions below. An entry here without a
            // matching action shows the prompt but does nothing on E, and an action without an
            // entry here works but shows no prompt.
            if (hit.collider.tag == "Door" ||
                hit.collider.tag == "DoorTrigger" ||
                hit.collider.gameObject.GetComponent<OldShipDoor>() ||
                hit.collider.gameObject.GetComponent<Sail>() ||
                hit.collider.gameObject.GetComponent<Paddle>() ||
                hit.collider.gameObject.GetComponent<MotorBoat>() ||
                hit.collider.tag == "MWLeft" ||
                hit.collider.tag == "MWRight" ||
                hit.collider.tag == "MWPlay" ||
                hit.collider.tag == "MWStop" ||
                hit.collider.tag == "WaterTap" ||
                hit.collider.gameObject.GetComponent<ElevatorCallButton>() ||
                hit.collider.gameObject.GetComponent<ElevatorButton>() ||
                hit.collider.gameObject.GetComponent<Heli>() ||
                hit.collider.gameObject.GetComponent<GunForSell>() ||
                hit.collider.tag == "Money" ||
                hit.collider.tag == "CollectObj" ||
                hit.collider.tag == "People" ||
                hit.collider.tag == "Drawer" ||
                hit.collider.gameObject.GetComponent<LevelDoor>() ||
                hit.collider.gameObject.GetComponent<CardKey>() ||
                hit.collider.gameObject.GetComponent<Bath>() ||
                hit.collider.gameObject.GetComponent<Food>() ||
                hit.collider.tag == "Terminal")
            {
                isToggler = true;
            }
            else
            {
                isToggler = false;
            }
        }
        else
        {
            isToggler = false;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            // The checks below are separate ifs rather than else-ifs, so an object matching
            // several entries gets every matching action from one key press.
            if (Physics.Raycast(camRay, out hit, 2))
            {
                // Tag-based entries call GetComponent and use the result directly, so any object
                // with that tag must carry the named component.
                if (hit.collider.tag == "Door")
                {
                    hit.collider.gameObject.GetComponent<Door>().DoorState();
                }
                if (hit.collider.tag == "DoorTrigger")
                {
                    hit.collider.gameObject.GetComponent<DoorTrigger>().PlayerToCar();
                }
                if (hit.collider.gameObject.GetComponent<OldShipDoor>())
                {
                    hit.collider.gameObject.GetComponent<OldShipDoor>().ChangeLevel();
                }
                if (hit.collider.gameObject.GetComponent<Sail>())
                {
                    hit.collider.gameObject.GetComponent<Sail>().PushRaft();
                }
                if (hit.collider.gameObject.GetComponent<Paddle>())
                {
                    hit.collider.gameObject.GetComponent<Paddle>().RotateRaft();
                }
                if (hit.collider.gameObject.GetComponent<MotorBoat>())
                {
                    hit.collider.gameObject.GetComponent<MotorBoat>().GetInBoat();
                }
                if (hit.collider.tag == "MWLeft")
                {
                    hit.collider.gameObject.GetComponent<MWLeft>().MWLeftState();
                }
                if (hit.collider.tag == "MWRight")
                {
                    hit.collider.gameObject.GetComponent<MWRight>().MWRightState();
                }
                if (hit.collider.tag == "MWPlay")
                {
                    hit.collider.gameObject.GetComponent<MWPlay>().MWPlayState();
                }
                if (hit.collider.tag == "MWStop")
                {
                    hit.collider.gameObject.GetComponent<MWStop>().MWStopState();
                }
                if (hit.collider.tag == "WaterTap")
                {
                    hit.collider.gameObject.GetComponent<WaterTap>().WaterJetState();
                }
                if (hit.collider.gameObject.GetComponent<ElevatorCallButton>())
                {
                    hit.collider.gameObject.GetComponent<ElevatorCallButton>().CallElevator();
                }
                if (hit.collider.gameObject.GetComponent<ElevatorButton>())
                {
                    hit.collider.gameObject.GetComponent<ElevatorButton>().StartElevator();
                }
                if (hit.collider.gameObject.GetComponent<Heli>())
                {
                    hit.collider.gameObject.GetComponent<Heli>().GetIn();
                }
                if (hit.collider.gameObject.GetComponent<GunForSell>())
                {
                    hit.collider.gameObject.GetComponent<GunForSell>().SellGun();
                }
                if (hit.collider.tag == "Money")
                {
                    hit.collider.gameObject.GetComponent<Money>().MoneyState();
                }
                if (hit.collider.tag == "CollectObj")
                {
                    hit.collider.gameObject.GetComponent<CollectObj>().Collect();
                }
                if (hit.collider.tag == "People")
                {
                    hit.collider.gameObject.GetComponent<People>().OpenDialogue();
                }
                if (hit.collider.tag == "Drawer")
                {
                    hit.collider.gameObject.GetComponent<Drawer>().DrawerState();
                }
                if (hit.collider.gameObject.GetComponent<LevelDoor>())
                {
                    hit.collider.gameObject.GetComponent<LevelDoor>().ChangeLevel();
                }
                if (hit.collider.gameObject.GetComponent<CardKey>())
                {
                    hit.collider.gameObject.GetComponent<CardKey>().GetCardKey();
                }
                if (hit.collider.gameObject.GetComponent<Bath>())
                {
                    hit.collider.gameObject.GetComponent<Bath>().BathState();
                }
                if (hit.collider.gameObject.GetComponent<Food>())
                {
                    hit.collider.gameObject.GetComponent<Food>().Eat();
                }
                // The Terminal tag maps to the Bowling component, and pressing E resets the pins.
                if (hit.collider.tag == "Terminal")
                {
                    hit.collider.gameObject.GetComponent<Bowling>().PinsReset();
                }
            }
        }

        // The prompt also stays hidden while paused or in a car, even when a target is in range.
        if (!gameScripts.GetComponent<Pause>().isPause && !gameScripts.GetComponent<PlayerParams>().isInCar && isToggler)
        {
            interactSprite.active = true;
        }
        else
        {
            interactSprite.active = false;
        }
    }
    private void OnDisable()
    {
        // Hides the prompt so it does not stay on screen while this object is disabled.
        interactSprite.active = false;
    }
}
