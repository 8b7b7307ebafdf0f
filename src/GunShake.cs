/*
 * Sways the held weapon while movement keys are held, with a larger and faster sway while
 * sprinting, and eases it back to its starting position when the player stops or releases sprint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunShake : MonoBehaviour
{
    private Vector3 initPos;
    private bool isToInit;

    float amp_x = 0.05f;
    float amp_y = 0.05f;
    float amp_x_speed = 5f;
    float amp_y_speed = 10f;


    void Start()
    {
        initPos = transform.localPosition;
    }

    void Update()
    {
        ShakeGun();
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            StartCoroutine(PosToInit());
        }
    }

    private void ShakeGun()
    {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            if (isToInit == false)
            {
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    // Sprinting doubles the frequency and quadruples the amplitude; y runs at
                    // twice the frequency of x.
                    transform.Translate(Vector3.right * Time.deltaTime * amp_x * 4 * Mathf.Sin(Time.time * amp_x_speed * 2));//пример фигуры восьмерки 
                    transform.Translate(Vector3.up * Time.deltaTime * amp_y * 4 * (Mathf.Cos(Time.time * amp_y_speed * 2) / 2));
                }
                else
                {
                    transform.Translate(Vector3.right * Time.deltaTime * amp_x * Mathf.Sin(Time.time * amp_x_speed));//пример фигуры восьмерки 
                    transform.Translate(Vector3.up * Time.deltaTime * amp_y * (Mathf.Cos(Time.time * amp_y_speed) / 2));
                }
            }
        }
        else
        {
            // With no movement input, the offset shrinks each frame by a factor tied to frame
            // time.
            gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, initPos, Time.deltaTime * 5);
        }
    }

    IEnumerator PosToInit()
    {
        isToInit = true;
        float a = 0;
        // Lerp clamps its factor at 1, so after about ten steps of 0.1 the position reaches
        // initPos and the loop ends; sway is paused until then.
        while (gameObject.transform.localPosition != initPos)
        {
            gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, initPos, a);
            a += 0.1f;
            yield return new WaitForSeconds(0.01f);
        }
        isToInit = false;
    }
}
