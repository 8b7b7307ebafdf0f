/*
 * Copies money, weapons and card keys into static Global fields, records the current and target
 * scene names, then loads the "Loading" scene. PlayerParams and Weapons must sit on the same
 * object as this component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeLevel : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void NewLevel(string levelName)
    {
        Global.playerMoney = GetComponent<PlayerParams>().playerMoney;
        Global.weaps = GetComponent<Weapons>().allWeapons;
        Global.cardKeys = GetComponent<PlayerParams>().cardKeys;
        Global.lastLevel = Application.loadedLevelName;
        Global.levelToLoad = levelName;
        
        Application.LoadLevel("Loading");
    }
}
