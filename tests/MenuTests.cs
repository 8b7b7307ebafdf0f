// Main menu, new game and continue, options, in-game menu, pause and crosshair.
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuShowsGlowsHoversAndStepsItemsWithinTheList()
    {
        // After half a second the title glow offset has moved away from 0.2.
        Start("MainMenu");
        string screen = Run("wait 0.5", "hover NewGameButton");
        Assert.Contains("[MainMenu]", screen);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Hovering turns the label this yellow, and leaving it turns the label white again.
        Assert.NotEqual(0.2f, Get<TMP_Text>("Title").fontSharedMaterial.GetFloat(ShaderUtilities.ID_GlowOffset));
        Assert.Equal((Color)new Color32(245, 245, 137, 255), Get<TMP_Text>("NewGameButtonLabel").color);
        Run("leave NewGameButton");
        Assert.Equal(Color.white, Get<TMP_Text>("NewGameButtonLabel").color);

        // One step left shows the revolver item. Three steps right from there reach the airship
        // and print its name.
        Run("click Scripts LeftMenuItem");
        Assert.True(Obj("ItemRevolver").active);
        screen = Run("click Scripts RightMenuItem", "click Scripts RightMenuItem", "click Scripts RightMenuItem");
        Assert.True(Obj("ItemAirship").active);
        Assert.False(Obj("ItemRevolver").active);
        Assert.Contains("\"Airship\"", screen);
    }

    [Theory]
    [InlineData("StartGame")]
    [InlineData("ResumeGame")]
    public void NewGameAndContinueGoThroughLoadingToTheHouseSpawn(string button)
    {
        Start("MainMenu");
        // The flag is set before the click. A new game clears it, while continue keeps it.
        Global.isPassed = true;
        // Half a second after the click the loading scene is up and its radiation sign has turned.
        // After 0.6 seconds more the town is loaded.
        Assert.Contains("[Loading]", Run("click Scripts " + button, "wait 0.5"));
        Assert.NotEqual(0f, Obj("Radiation").transform.eulerAngles.y);
        Assert.Contains("[SmallTown]", Run("wait 0.6"));
        Assert.Equal(Obj("houseSpawn").transform.position, Obj("Player").transform.position);
        Assert.Equal(button == "ResumeGame", Global.isPassed);
    }

    [Fact]
    public void OptionsAreSavedAndReadBackAtTheNextStart()
    {
        Start();
        // Every option is changed and saved. The mouse move of 15 then shows the new sensitivity
        // as a yaw of 4.2.
        Run("press Escape", "click Scripts ToOptions", "click VolumeSlider value 0.25", "click MouseSlider value 4.2", "click Scripts LeftResolution",
            "click Scripts RightQuality", "click Scripts RightLanguage", "click Scripts RightLanguage", "click Scripts SaveOptions", "click Scripts BackToGame", "mouse 15 0");
        Assert.Equal(4.2f, Obj("Player").transform.eulerAngles.y, 3);
        Assert.Equal(0.25f, AudioListener.volume);

        // A fresh start from the main menu must read back the saved values.
        Start("MainMenu");
        Run("click Scripts ToOptions");
        Assert.Equal("1600 x 900", Get<TMP_Text>("ResolutionText").text);
        Assert.Equal("Medium", Get<TMP_Text>("QualityText").text);
        Assert.Equal("Spanish", Get<TMP_Text>("LanguageText").text);
        Assert.Equal(0.25f, Get<Slider>("VolumeSlider").value);
        // The same mouse move in the new game gives the same yaw, so the sensitivity was read
        // back, not just shown.
        Run("click Scripts StartGame", "wait 1.1", "mouse 15 0");
        Assert.Equal(4.2f, Obj("Player").transform.eulerAngles.y, 3);
    }

    [Fact]
    public void OptionListsStopAtTheirEnds()
    {
        Start("MainMenu");
        // Twelve clicks are more than any list has, so each list ends up at its last entry and
        // stays there. The quality list reaches Ultra going left.
        for (int i = 0; i < 12; i++) Run("click Scripts RightLanguage", "click Scripts RightResolution", "click Scripts LeftQuality");
        Assert.Equal("Chinese", Get<TMP_Text>("LanguageText").text);
        Assert.Equal("1920 x 1080", Get<TMP_Text>("ResolutionText").text);
        Assert.Equal("Ultra", Get<TMP_Text>("QualityText").text);
        for (int i = 0; i < 12; i++) Run("click Scripts LeftLanguage", "click Scripts LeftResolution", "click Scripts RightQuality");
        Assert.Equal("English", Get<TMP_Text>("LanguageText").text);
        Assert.Equal("1280 x 720", Get<TMP_Text>("ResolutionText").text);
        Assert.Equal("Low", Get<TMP_Text>("QualityText").text);
    }

    [Fact]
    public void EscapeOpensTheMenuAndItsButtonsResumeLeaveAndQuit()
    {
        Start();
        Assert.Contains("time scale 0", Run("press Escape"));
        Assert.True(Obj("MenuCanvas").active);
        Assert.Contains("time scale 1", Run("click Scripts BackToGame"));
        Assert.False(Obj("MenuCanvas").active);
        // A second Escape closes the menu again.
        Run("press Escape", "press Escape");
        Assert.False(Get<MainMenu>("Scripts").isMenu);
        Assert.Contains("[MainMenu]", Run("press Escape", "click Scripts ToMainMenu"));
        Run("click Scripts ExitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void EscapeDoesNothingInTheMainMenuOrWhenDead()
    {
        Start("MainMenu");
        // In the main menu Escape is ignored, so the options panel stays open.
        Run("click Scripts ToOptions", "press Escape");
        Assert.True(Obj("OptionsPanel").active);
        Start();
        // With zero health, Escape does not pause: the time scale stays at 1.
        Params.playerHealth = 0;
        Assert.Contains("time scale 1", Run("press Escape"));
    }

    [Fact]
    public void PauseStopsTimeFreesTheCursorAndStopsTheController()
    {
        Start();
        // The crosshair dot is on during play.
        Assert.True(Obj("Dot").active);
        Run("press Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(Get<FirstPersonController>("Player").enabled);
        Assert.True(AudioListener.pause);
        Transform player = Obj("Player").transform;
        var before = (player.position, player.eulerAngles, Obj("MainCamera").transform.localEulerAngles);
        // Held keys and mouse moves while paused must leave the player and camera exactly where
        // they were.
        Run("hold W 0.5", "mouse 150 -150");
        Assert.Equal(before, (player.position, player.eulerAngles, Obj("MainCamera").transform.localEulerAngles));
        Run("press Escape");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Get<FirstPersonController>("Player").enabled);
        Assert.False(AudioListener.pause);
    }
}
