/*
 * Static fields holding player money, owned weapons, card keys and level names; because they are
 * static, they last across scene loads for the life of the application.
 */
using System.Collections.Generic;
using UnityEngine;

public class Global : MonoBehaviour
{
    public static string lastLevel = "";
    public static string levelToLoad = "";
    public static float playerMoney = 99999;

    public static List<int> weaps = new List<int>();
    public static List<string> cardKeys = new List<string>();

    public static bool isPassed;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
