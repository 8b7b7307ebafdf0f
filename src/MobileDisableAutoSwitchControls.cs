using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Listens for any change to the Multiplayer Input System component.
/// Disables component when a change is detected.
/// </summary>
public class MobileDisableAutoSwitchControls : MonoBehaviour
{
#if UNITY_EDITOR && UNITY_ANDROID || UNITY_EDITOR && UNITY_IOS || UNITY_ANDROID || UNITY_IOS
    private void Update()
    {
        if (EventSystem.current.currentInputModule.GetComponent<MultiplayerEventSystem>())
        {
            DisableSwitchControls();
            Input.simulateMouseWithTouches = true;
            Destroy(this);
        }
    }

    public void DisableSwitchControls()
    {
        MultiplayerEventSystem multiEventsSystem =
            FindObjectOfType<MultiplayerEventSystem>();

        if (multiEventsSystem == null)
        {
#if UNITY_EDITOR
            EditorGUIUtility.PingObject(gameObject);
            Debug.LogError("MultiplayerEventSystem not found in the Scene.", gameObject);
#endif
            return;
        }

        var inputModule = multiEventsSystem.GetComponentInChildren<InputSystemUIInputModule>();

        if (inputModule == null)
        {
#if UNITY_EDITOR
            EditorGUIUtility.PingObject(gameObject);
            Debug.LogError("InputSystemUIInputModule not found in " + multiEventsSystem.name);
#endif
            return;
        }

        inputModule.EnableDisableActionsWhenDeviceChanged = false;
    }
#endif
}
