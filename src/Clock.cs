using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps the seconds hand 6 degrees about its local z axis once per second, so 60 ticks make a full
/// turn; isSeconds keeps only one timer coroutine pending.
/// </summary>
public class Clock : MonoBehaviour
{
    public Transform seconds;
    bool isSeconds;
    void Start()
    {
        
    }
    void Update()
    {
        if (!isSeconds)
        {
            isSeconds = true;
            StartCoroutine(SecondAdd());
        }
    }
    IEnumerator SecondAdd()
    {
        yield return new WaitForSeconds(1);
        seconds.localEulerAngles = new Vector3(0, 90, seconds.localEulerAngles.z + 6);
        isSeconds = false;
    }
}
