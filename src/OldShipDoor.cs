/*
 * Moves the player between scenes through a door that works only while unlocked: from SmallTown or
 * Island it loads ShipInterior, and from ShipInterior it picks the destination from
 * Global.lastLevel.
 */
using UnityEngine;

public class OldShipDoor : MonoBehaviour
{
    GameObject gameScripts;
    /// <summary>
    /// Cleared by UnlockDoor; nothing in this class sets it back to true.
    /// </summary>
    public bool isLocked;
    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeLevel()
    {
        if (!isLocked)
        {
            if (Application.loadedLevelName == "SmallTown")
            {
                gameScripts.GetComponent<ChangeLevel>().NewLevel("ShipInterior");
            }

            if (Application.loadedLevelName == "Island")
            {
                gameScripts.GetComponent<ChangeLevel>().NewLevel("ShipInterior");
            }

            if (Application.loadedLevelName == "ShipInterior")
            {
                // Leads away from the level the player came from: a last level of SmallTown goes
                // to Island, and any other value, Island included, goes to SmallTown.
                switch (Global.lastLevel)
                {
                    default:
                        gameScripts.GetComponent<ChangeLevel>().NewLevel("SmallTown");
                        break;
                    case "Island":
                        gameScripts.GetComponent<ChangeLevel>().NewLevel("SmallTown");
                        break;
                    case "SmallTown":
                        gameScripts.GetComponent<ChangeLevel>().NewLevel("Island");
                        break;
                }
            }
        }
    }

    public void UnlockDoor()
    {
        isLocked = false;
    }
}
