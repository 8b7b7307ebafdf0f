/*
 * Animates a TextMeshPro label with a pulsing glow and matching character spacing. In the MainMenu
 * scene the text pulses all the time. In other scenes it pulses only while the pointer is over it,
 * and the enter, exit and enable handlers swap between the glow and regular materials and set or
 * clear the hover flag. Blink drives the pulse from unscaled time, so it keeps running when the
 * time scale is zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class TextBlink : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TMP_FontAsset font;
    float faceDilate;
    float outline;
    float underlay;
    float blinkDelay;
    float glowOffset = 0.2f;
    bool isGlow;
    bool isBlink;
    bool isOnText;
    public Material regular;
    public Material glow;
    void Start()
    {
        // Outside the menu, start with no glow and normal spacing.
        if(Application.loadedLevelName != "MainMenu")
        {
            GetComponent<TMP_Text>().fontSharedMaterial.SetFloat(ShaderUtilities.ID_GlowOffset, 0);
            GetComponent<TMP_Text>().characterSpacing = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        if(Application.loadedLevelName == "MainMenu")
        {
            Blink();
        }
        else
        {
            if(isOnText)
            {
                Blink();
            }
        }
    }

    void Blink()
    {
        // Rising phase eases toward 0.4: from 0.2 with a 0.016 s frame the lerp factor is 0.08,
        // giving 0.216. Once past 0.35 it switches to falling.
        if (glowOffset < 0.4f && !isGlow)
        {
            glowOffset = Mathf.Lerp(glowOffset, 0.4f, 5 * Time.unscaledDeltaTime);
            if (glowOffset > 0.35f)
            {
                isGlow = true;
            }
        }
        if (glowOffset > 0.2f && isGlow)
        {
            // Falling phase drops 0.35 per second, so 0.35 down to 0.21 takes about 0.4 s before
            // rising starts again.
            glowOffset -= 0.35f * Time.unscaledDeltaTime;
            if (glowOffset < 0.21f)
            {
                isGlow = false;
            }
        }

        blinkDelay -= 1f * Time.unscaledDeltaTime;

        if (blinkDelay <= 0)
        {
            blinkDelay = 0.15f;
            faceDilate = Random.Range(-0.01f, 0.01f);
            outline = Random.Range(0f, 0.03f);
            underlay = Random.Range(0.3f, 0.37f);
        }
        

        // Writes to the shared material, so every text using that material shows the same glow.
        GetComponent<TMP_Text>().fontSharedMaterial.SetFloat(ShaderUtilities.ID_GlowOffset, glowOffset);

        // Spacing follows the glow: 0.2 gives 0 and 0.4 gives 2.
        GetComponent<TMP_Text>().characterSpacing = glowOffset * 10 - 2;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if(Application.loadedLevelName != "MainMenu")
        {
            GetComponent<TMP_Text>().fontSharedMaterial = glow;
            isOnText = true;
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (Application.loadedLevelName != "MainMenu")
        {
            GetComponent<TMP_Text>().fontSharedMaterial = regular;
            GetComponent<TMP_Text>().characterSpacing = 0;
            isOnText = false;
        }
    }
    private void OnEnable()
    {
        if (Application.loadedLevelName != "MainMenu")
        {
            GetComponent<TMP_Text>().fontSharedMaterial = regular;
            isOnText = false;
        }        
    }
}
