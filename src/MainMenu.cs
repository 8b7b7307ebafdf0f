/*
 * Runs the menu both in the MainMenu scene and over gameplay. Start fills the resolution, quality
 * and language selectors from current settings, loads Sensitivity and Volume from Data/Config.xml
 * into the sliders and applies them, then shows the menu only in the MainMenu scene. In other
 * scenes Escape toggles the menu while playerHealth is above zero, and MenuOn and MenuOff pair it
 * with the Pause component. The selector buttons move index cursors held inside their arrays, and
 * SaveOptions writes the sliders back to the file and applies every choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;
using UnityEngine.UI;
using TMPro;
using StarterAssets;

public class MainMenu : MonoBehaviour
{
	public GameObject player;
	public GameObject guiCanvas;
	public GameObject menuCanvas;
	public GameObject mainCamera;
	public GameObject mainPanel;
	public GameObject optionsPanel;

	public GameObject volumeSlider;
	public GameObject mouseSlider;
	public GameObject playMenuVolume;

	public GameObject[] menuItems;

	private float faceDilate;
	private float outline;
	private float underlay;
	private float glowOffset = 0.2f;

	private float blinkDelay;

	public bool isMenu;

	private bool isGlow;
	private bool isBlink;

	private Resolution[] resolutions;
	private int resX;
	private int resY;
	/// <summary>
	/// Index into resolutions chosen by the arrow buttons; nothing changes on screen until
	/// SaveOptions runs.
	/// </summary>
	private int resNow;

	private int menuItemNow;

	private int qualityNow;
    private int langNow;

	public TMP_Text menuItemText;

	public TMP_Text resText;

	public TMP_Text qualityText;

    public TMP_Text langText;

	public string[] language = new string[]{
		"English", "French", 
		"Spanish", "Italian",
		"German", "Japanese", 
		"Russian", "Korean", 
		"Portuguese", "Chinese"
	};

	// Start is called before the first frame update
	void Start()
	{
		resolutions = Screen.resolutions;
		resText.text = Screen.width.ToString() + " x " + Screen.height.ToString();

		// The last entry that matches the current screen size wins. If none matches, resNow stays
		// 0 while resText still shows the real size.
		for(int i = 0; i < resolutions.Length; i++){
			if(resolutions[i].width == Screen.width && resolutions[i].height == Screen.height){
				resNow = i;
			}
		}

		qualityText.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
		qualityNow = QualitySettings.GetQualityLevel();

		// In the MainMenu scene only the first carousel item starts visible.
		if(Application.loadedLevelName == "MainMenu"){
			HideAllItems();
			menuItemNow = 0;
			menuItems[0].active = true;
		}

		ToMain();

		XmlTextReader reader = new XmlTextReader("Data/Config.xml");
		// A null resolver stops the reader from fetching any external resources the file
		// references.
		reader.XmlResolver = null;
 
        while (reader.Read())
        {
            // Each matching element's text sets its slider, so a missing element leaves that
            // slider's existing value.
            if (reader.Name == "Sensitivity")
            {
                mouseSlider.GetComponent<Slider>().value = System.Convert.ToSingle(reader.ReadString());
            }
 
            if (reader.Name == "Volume")
            {
                volumeSlider.GetComponent<Slider>().value = System.Convert.ToSingle(reader.ReadString());
            }
        }
		reader.Close();

		AudioListener.volume = volumeSlider.GetComponent<Slider>().value;

        if(Application.loadedLevelName != "MainMenu"){
            player.GetComponent<FirstPersonController>().RotationSpeed = mouseSlider.GetComponent<Slider>().value;
        }

        if(PlayerPrefs.HasKey("Language")){
            langText.text = PlayerPrefs.GetString("Language");
            // The stored name is shown as it is. langNow points at its last match in language, or
            // stays 0 if nothing matches.
            for(int i = 0; i < language.Length; i++){
                if(language[i] == PlayerPrefs.GetString("Language")){
                    langNow = i;
                }
            }
        }

		if(Application.loadedLevelName != "MainMenu"){
			MenuOff();
		}else{
			MenuOn();
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Escape does nothing in the MainMenu scene or once playerHealth is zero or below.
		if(Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevelName != "MainMenu" && GetComponent<PlayerParams>().playerHealth > 0){
			if(isMenu == false){
				MenuOn();
				ToMain();
			}else{
				MenuOff();
			}
		}
	}

	public void MenuOn(){
		isMenu = true;
		if(Application.loadedLevelName != "MainMenu"){
			// Only gameplay scenes pause and enable playMenuVolume here, while MenuOff calls
			// PauseOff in every scene.
			GetComponent<Pause>().PauseOn();
			playMenuVolume.active = true;
		}
		menuCanvas.active = true;
		guiCanvas.active = false;
	}

	public void MenuOff(){
		isMenu = false;
		if(Application.loadedLevelName != "MainMenu"){
			playMenuVolume.active = false;
		}
		GetComponent<Pause>().PauseOff();
		menuCanvas.active = false;
		guiCanvas.active = true;
	}

	public void StartGame(){
        // The target scene is passed through Global.levelToLoad, which LoadLevel reads in its
        // Start. StartGame also clears Global.isPassed, while ResumeGame keeps it.
        Global.isPassed = false;
        Global.levelToLoad = "SmallTown";
		Application.LoadLevel("Loading");
	}

	public void ResumeGame(){
        Global.levelToLoad = "SmallTown";
		Application.LoadLevel("Loading");
	}

	public void CloseAll(){
		mainPanel.active = false;
		optionsPanel.active = false;
	}

	public void ToMainMenu(){
		Application.LoadLevel("MainMenu");
	}

	public void ToOptions(){
		CloseAll();
		optionsPanel.active = true;
	}

	public void ToMain(){
		CloseAll();
		mainPanel.active = true;
	}

	public void ExitGame(){
		Application.Quit();
	}

	public void BackToGame(){
		MenuOff();
	}

	public void LeftMenuItem(){
		if(menuItemNow > 0){
			menuItems[menuItemNow].active = false;
			menuItemNow--;
			menuItems[menuItemNow].active = true;
		}
	}

	public void RightMenuItem(){
		if(menuItemNow < menuItems.Length - 1){
			menuItems[menuItemNow].active = false;
			menuItemNow++;
			menuItems[menuItemNow].active = true;
		}
	}

	private void HideAllItems(){
		for(int i = 0; i < menuItems.Length; i++){
			menuItems[i].active = false;
		}
	}

	public void LeftResolution(){
		if(resNow > 0){
			resNow--;
			resText.text = resolutions[resNow].width.ToString() + " x " + resolutions[resNow].height.ToString();
		}
	}

	public void RightResolution(){
		if(resNow < resolutions.Length - 1){
			resNow++;
			resText.text = resolutions[resNow].width.ToString() + " x " + resolutions[resNow].height.ToString();
		}
	}

	public void LeftQuality(){
		// LeftQuality moves to a higher index in QualitySettings.names and RightQuality to a lower
		// one, each stopping at the ends.
		if(qualityNow < QualitySettings.names.Length - 1){
			qualityNow++;
			qualityText.text = QualitySettings.names[qualityNow];
		}
	}

	public void RightQuality(){
		if(qualityNow > 0){
			qualityNow--;
			qualityText.text = QualitySettings.names[qualityNow];
		}
	}

	public void LeftLanguage(){
		if(langNow > 0){
			langNow--;
			langText.text = language[langNow];
		}
	}

	public void RightLanguage(){
		if(langNow < language.Length - 1){
			langNow++;
			langText.text = language[langNow];
		}
	}

	public void SaveOptions(){
		XmlDocument xmlDoc = new XmlDocument();

		XmlNode rootNode = xmlDoc.CreateElement("Config");
		xmlDoc.AppendChild(rootNode);

		XmlNode sennode = xmlDoc.CreateElement("Sensitivity");
        sennode.InnerText = mouseSlider.GetComponent<Slider>().value.ToString();
		rootNode.AppendChild(sennode);

		XmlNode volnode = xmlDoc.CreateElement("Volume");
        volnode.InnerText = volumeSlider.GetComponent<Slider>().value.ToString();
		rootNode.AppendChild(volnode);

		// Save replaces the whole file, so the file ends up holding only these two values.
		xmlDoc.Save("Data/Config.xml");

		AudioListener.volume = volumeSlider.GetComponent<Slider>().value;
        // Passing true applies expensive changes as well as the cheap ones.
        QualitySettings.SetQualityLevel(qualityNow,true);

        if(Application.loadedLevelName != "MainMenu"){
            player.GetComponent<FirstPersonController>().RotationSpeed = mouseSlider.GetComponent<Slider>().value;
        }

        // The chosen resolution is always applied fullscreen.
        Screen.SetResolution(resolutions[resNow].width, resolutions[resNow].height, true);

        // The displayed name is what gets stored, and Start later matches it back to an index.
        PlayerPrefs.SetString("Language", langText.text);
	}
}
