/*
 * Turns mouse motion and the gamepad right stick into first-person look. Vertical input pitches
 * this object and horizontal input yaws playerBody. Escape frees the cursor, a mouse click locks
 * it again, and looking only happens while the cursor is locked.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using Vector2 = UnityEngine.Vector2;



public class LookWithMouse : MonoBehaviour
{
    /// <summary>
    /// Scales mouseSensitivity down, so the default of 100 gives a factor of 1. For example, a
    /// 30-pixel mouse delta becomes 30 / 15 × 1 = 2 degrees.
    /// </summary>
    const float k_MouseSensitivityMultiplier = 0.01f;
    public float mouseSensitivity = 100f;
    public Transform playerBody;

    float xRotation;
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        bool showCursor = false;
        bool hideCursor = false;
        float x = 0.0f, y =  0.0f;
        
        if (Mouse.current != null)
        {
            var delta = Mouse.current.delta.ReadValue() / 15f;
            x += delta.x;
            y  += delta.y;
            hideCursor = Mouse.current.leftButton.wasPressedThisFrame || Mouse.current.rightButton.wasPressedThisFrame;
        }
        
        if (Gamepad.current != null)
        {
            // A fully deflected stick gives 2 per frame before sensitivity. Because nothing
            // multiplies by deltaTime, the gamepad turn rate follows the frame rate, while the
            // mouse delta does not.
            var delta = Gamepad.current.rightStick.ReadValue() * 2f;
            x += delta.x;
            y += delta.y;
        }
        

        if (Keyboard.current != null)
        {
            showCursor = Keyboard.current.escapeKey.wasPressedThisFrame;
        }

        
        x *= mouseSensitivity * k_MouseSensitivityMultiplier;
        y *= mouseSensitivity * k_MouseSensitivityMultiplier;
        
        if (showCursor)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        // Hiding runs after showing, so a click in the same frame as Escape leaves the cursor
        // locked.
        if (hideCursor)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        
        if (Cursor.lockState == CursorLockMode.Locked)
        {
            xRotation -= y;
            xRotation = Mathf.Clamp(xRotation, -90f, 90f);
            transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
            playerBody.Rotate(Vector3.up * x);    
        }
        
    }
}
