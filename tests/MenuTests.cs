/*
 * Checks the menu scene and provides the helpers that GameTests also uses. Menu resets the static
 * engine, seeds Random with 1, clears the static lose count, calls Host.Register and loads scene
 * 0. Load only sets the pending scene through SceneManager.LoadScene, then runs 0.1 seconds of
 * simulated time before any check reads the scene. The tests click controls and check preferences,
 * audio source states and printed log lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests {
    public static void Menu() {
        Engine.Reset();
        // The fixed seed makes random choices repeat from one run to the next.
        UnityEngine.Random.InitState(1);
        // loseCount is static and is not part of the engine reset, so it is cleared here for tests
        // that count losses from 1.
        PlayerManager.loseCount = 0;
        Host.Register();
        Load(0);
    }

    public static void Load(int scene) {
        SceneManager.LoadScene(scene);
        Engine.Run(0.1);
    }

    public static bool Printed(string text) => Engine.log.Any(line => line.EndsWith(text));

    public static T Find<T>(string name) => Host.Named(name).GetComponent<T>();

    [Fact]
    public void BestScoreShowsTheStoredPointsOrZero() {
        Menu();
        // With no stored Points, the stub's GetInt gives 0, shown as "0".
        Assert.Equal("0", Find<Text>("ValueOfPointsText").text);
        PlayerPrefs.SetInt("Points", 42);
        Load(0);
        Assert.Equal("42", Find<Text>("ValueOfPointsText").text);
    }

    [Fact]
    public void MusicSurvivesSceneLoadsAndALaterCopyDestroysItself() {
        Menu();
        var music = GameObject.Find("Music");
        Load(1);
        Load(0);
        // The Music object from the first menu load survives both loads, only one object tagged
        // Music remains, and its sound has played only once.
        Assert.Same(music, GameObject.FindGameObjectsWithTag("Music").Single());
        Assert.Single(Engine.log, line => line.EndsWith("Music: sound plays"));
    }

    [Fact]
    public void MusicTogglesSwitchTheSourceAndStoreTheSetting() {
        Menu();
        var music = Find<AudioSource>("Music");
        Host.Click("MusicToggle");
        Assert.False(music.enabled);
        Assert.Equal("off", PlayerPrefs.GetString("Music"));
        Load(0);
        // After a reload, the toggle reflects the stored "off".
        Assert.False(Find<Toggle>("MusicToggle").isOn);
        Host.Click("MusicToggle");
        Assert.True(music.enabled);
        Assert.Equal("on", PlayerPrefs.GetString("Music"));
        Load(1);
        Host.Click("PauseButton");
        Host.Click("MusicToggle");
        // The same music source is switched from the game scene's pause menu, so it persists
        // across scenes.
        Assert.False(music.enabled);
        Assert.Equal("off", PlayerPrefs.GetString("Music"));
    }

    [Fact]
    public void SoundsTogglesSwitchTheSixSourcesAndEffectsPlayOnlyWhenOn() {
        Menu();
        // Reads the enabled state of the first six children of the Sounds object.
        bool[] Sources() => Enumerable.Range(0, 6).Select(i => GameObject.Find("Sounds").transform.GetChild(i).GetComponent<AudioSource>().enabled).ToArray();
        Host.Click("SoundsToggle");
        Assert.Equal("off", PlayerPrefs.GetString("Sounds"));
        Assert.DoesNotContain(true, Sources());
        Load(0);
        Assert.DoesNotContain(true, Sources());
        Host.Click("RateButton");
        Assert.False(Printed("ClickSound: sound plays"));
        Host.Click("SoundsToggle");
        Assert.DoesNotContain(false, Sources());
        Host.Click("RateButton");
        Assert.True(Printed("ClickSound: sound plays"));
        Load(1);
        Host.Click("PauseButton");
        // In the game scene the control is named "SoundToggle". It stores the same "Sounds" key
        // and disables the Sounds object's own AudioSource.
        Host.Click("SoundToggle");
        Assert.Equal("off", PlayerPrefs.GetString("Sounds"));
        Assert.False(Find<AudioSource>("Sounds").enabled);
    }

    [Fact]
    public void PlayButtonsStateLoadsTheGame() {
        Menu();
        Host.Click("PlayButton");
        Engine.Run(0.1);
        Assert.Equal(1, Host.scene);
        Assert.True(Printed("scene 1 loaded"));
    }

    [Fact]
    public void RateOpensTheStorePageAndExitEndsTheRun() {
        Menu();
        Host.Click("RateButton");
        Assert.Contains(Engine.log, line => line.Contains("store page https://"));
        Host.Click("ExitButton");
        var time = Engine.realTime;
        Engine.Run(1);
        // Quit stops the run, so Run(1) advances no real time.
        Assert.Equal(time, Engine.realTime);
    }
}
