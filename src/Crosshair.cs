using UnityEngine;

/// <summary>
/// Shows or hides the dot each frame to match isDotShow, and leaves it as it was while Pause
/// reports isPause.
/// </summary>
public class Crosshair : MonoBehaviour
{
    public GameObject dot;
    bool isDotShow;

    void Start()
    {
        isDotShow = true;
    }
    void Update()
    {
        if (!GetComponent<Pause>().isPause)
        {
            if (isDotShow)
            {
                dot.active = true;
            }
            else
            {
                dot.active = false;
            }
        }
    }
}
