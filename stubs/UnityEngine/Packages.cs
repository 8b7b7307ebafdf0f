// Stand-in for the packages the game uses (not Unity's): UI, TextMeshPro, event system, Input
// System, Cinemachine and the Starter Assets first-person controller, plus placeholders for
// namespaces the scripts only name in `using`. Keyboard and mouse read the stand-in Input state.
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        float current;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine.Rendering { /// <summary>Placeholder: the scripts only name this namespace.</summary>
    public class Volume : Behaviour { } }
namespace UnityEngine.SocialPlatforms.Impl { /// <summary>Placeholder: the scripts only name this namespace.</summary>
    public class Score { } }
namespace Unity.VisualScripting { /// <summary>Placeholder: the scripts only name this namespace.</summary>
    public class Unit { } }

namespace TMPro
{
    public class TMP_FontAsset : Object { }
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float characterSpacing;
        public Material fontSharedMaterial = new Material("font");
    }
    public static class ShaderUtilities { public static int ID_GlowOffset = 1; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public class BaseInputModule : Behaviour { }
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        internal KeyCode key;
        public bool wasPressedThisFrame => Input.GetKeyDown(key);
    }
    public class Vector2Control
    {
        internal System.Func<Vector2> read = () => Vector2.zero;
        public Vector2 ReadValue() => read();
    }
}

namespace UnityEngine.InputSystem
{
    using UnityEngine.InputSystem.Controls;
    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control delta = new Vector2Control { read = () => Input.mouseDelta };
        public ButtonControl leftButton = new ButtonControl { key = KeyCode.Mouse0 };
        public ButtonControl rightButton = new ButtonControl { key = KeyCode.Mouse1 };
    }
    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public ButtonControl escapeKey = new ButtonControl { key = KeyCode.Escape };
    }
    /// <summary>No gamepad is connected: current is null.</summary>
    public class Gamepad
    {
        public static Gamepad current => null;
        public Vector2Control rightStick = new Vector2Control();
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : EventSystems.BaseInputModule { public bool EnableDisableActionsWhenDeviceChanged = true; }
    public class MultiplayerEventSystem : EventSystems.EventSystem { }
}

namespace Cinemachine
{
    public class NoiseSettings : Object { }
    public class CinemachineComponentBase : Behaviour { }
    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase { public NoiseSettings m_NoiseProfile; }
    public class CinemachineVirtualCamera : Behaviour
    {
        internal CinemachineBasicMultiChannelPerlin noise = new CinemachineBasicMultiChannelPerlin();
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => noise as T;
    }
    public class CinemachineFreeLook : Behaviour
    {
        public int Priority;
        public Transform Follow, LookAt;
        readonly CinemachineVirtualCamera[] rigs = { new CinemachineVirtualCamera(), new CinemachineVirtualCamera(), new CinemachineVirtualCamera() };
        public CinemachineVirtualCamera GetRig(int i) => rigs[i];
    }
    public class CinemachineBrain : Behaviour { }
}

namespace StarterAssets
{
    /// <summary>move from W/A/S/D, look from the mouse (y inverted, as the look action does), sprint from LeftShift.</summary>
    public class StarterAssetsInputs : MonoBehaviour
    {
        public Vector2 move, look;
        public bool sprint;
        void Update()
        {
            move = new Vector2((Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0), (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0));
            look = new Vector2(Input.mouseDelta.x, -Input.mouseDelta.y);
            sprint = Input.GetKey(KeyCode.LeftShift);
        }
    }

    /// <summary>
    /// While enabled: yaws the player by look.x and pitches the camera target by look.y (within
    /// ±90°), RotationSpeed degrees per 15 units of mouse motion, and walks the CharacterController
    /// by move at walk or sprint speed.
    /// </summary>
    public class FirstPersonController : MonoBehaviour
    {
        public float MoveSpeed = 4f, SprintSpeed = 6f, RotationSpeed = 1f;
        public bool Grounded = true;
        public GameObject CinemachineCameraTarget;
        float pitch;
        void Update()
        {
            var input = GetComponent<StarterAssetsInputs>();
            var controller = GetComponent<CharacterController>();
            if (input == null) return;
            if (input.look.x != 0 || input.look.y != 0)
            {
                pitch = Mathf.Clamp(pitch + input.look.y * RotationSpeed / 15f, -90f, 90f);
                CinemachineCameraTarget.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
                transform.Rotate(Vector3.up * (input.look.x * RotationSpeed / 15f));
            }
            if (controller == null || (input.move.x == 0 && input.move.y == 0)) return;
            Vector3 dir = (transform.right * input.move.x + transform.forward * input.move.y).normalized;
            controller.Move(dir * (input.sprint ? SprintSpeed : MoveSpeed) * Time.deltaTime);
        }
    }
}
