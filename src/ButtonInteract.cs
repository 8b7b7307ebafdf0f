/*
 * Tints the text of the button's first child while the pointer hovers over it and returns it to
 * white when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ButtonInteract : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    TMP_Text buttonText;
    // Start is called before the first frame update
    void Start()
    {
        buttonText = gameObject.transform.GetChild(0).GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        buttonText.color =  new Color32(245, 245, 137, 255);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        buttonText.color = Color.white;
    }
    void OnEnable()
    {
        // OnEnable runs before Start on first activation, while buttonText is still null; on later
        // re-enables it clears any hover tint left from when the button was last disabled.
        if (buttonText != null)
        {
            buttonText.color = Color.white;
        }
    }
}
