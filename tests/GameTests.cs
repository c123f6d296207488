/*
 * Resets the game's static flags and PlayerPrefs, restarts it at the car selection, then drives it
 * with the same text commands that example/ reads from standard input. Checks read the loaded
 * scene's objects directly from Player.objects and the console output captured for each test.
 * Objects can be looked up by name only because Game builds every scene with fixed, indexed names.
 * Statics and PlayerPrefs outlive scene loads and Game.Start, so every test relies on the
 * constructor's reset.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics and PlayerPrefs, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game at the car selection and drives it with example/'s commands.</summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. It clears state
    /// that an earlier test may have left, such as a timeScale of 0.0001 after a pause or a failed
    /// level.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.pause = false;
        GuiManager.lvlNumber = GuiManager.CurrentBike = 0;
        CarSelectionManager.bluecar = CarSelectionManager.whitecar = CarSelectionManager.redcar = false;
        CarSelectionManager.uptolevelselection = GameManager.nextlevel = GameManager._lvlcomplete = GameManager.turnoffcam = false;
        MainScript.parktriggered = MainScript.ishandbrakepressed = MainScript.carparked = MainScript.levelfailed = false;
        Gear.Reversegear = Cameramove.cameraat360 = false;
        // Redirected before Start, so the first scene's load line and its loadAd call are captured
        // too.
        Console.SetOut(output);
        Game.Start();
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Game.Command(line);
        }
    }

    /// <summary>
    /// Unlike GameObject.Find, this also finds hidden objects, because hiding them is often what a
    /// test checks. A missing name gives null, and the helpers below then throw.
    /// </summary>
    static GameObject Obj(string name) => Player.objects.Find(g => g.name == name);

    /// <summary>
    /// Reads the object's own flag, not activeInHierarchy, so a child counts as shown even under a
    /// hidden parent.
    /// </summary>
    static bool Shown(string name) => Obj(name).activeSelf;

    static string Text(string name) => Obj(name).GetComponent<Text>().text;

    /// <summary>
    /// Indices of the shown objects among name0 to name(count-1). For example, { 1 } means that
    /// only panel 1 is shown.
    /// </summary>
    static int[] ShownPanels(string name, int count) => Enumerable.Range(0, count).Where(i => Shown(name + i)).ToArray();

    string[] Lines => output.ToString().Split('\n');

    /// <summary>
    /// Counts output lines by prefix, so trailing text or a carriage return does not matter.
    /// </summary>
    int Printed(string line) => Lines.Count(l => l.StartsWith(line));

    /// <summary>
    /// Always goes through the car selection and the menu, as a player would. "wait 3" runs 180
    /// frames, just enough for the delayed scene load that the level-selection test times.
    /// </summary>
    static void Level(int number)
    {
        Game.Start();
        Run("click CarSelectionManager.SelectionBack", "click GuiManager.lvlSelection " + number, "wait 3");
    }

    [Fact]
    public void CarSelectionWalksTheSlotsAndSavesTheCar()
    {
        // Three slots: going forward from slot 0 shows the previous button, and reaching slot 2
        // hides next. Going back to slot 0 hides previous again.
        Run("click CarSelectionManager.nextv");
        Assert.True(Shown("pos1") && !Shown("pos0") && Shown("nextbtn") && Shown("previousbtn"));
        Run("click CarSelectionManager.nextv");
        Assert.True(Shown("pos2") && !Shown("pos1") && !Shown("nextbtn"));
        Run("click CarSelectionManager.previousv", "click CarSelectionManager.previousv");
        Assert.True(Shown("pos0") && !Shown("pos1") && Shown("nextbtn") && !Shown("previousbtn"));
        // Confirming from slot 1 is expected to save car 3 and open menu panel 1.
        Run("click CarSelectionManager.nextv", "click CarSelectionManager.CarslectionBtn");
        Assert.Equal(3, PlayerPrefs.GetInt("car"));
        Assert.Equal(new[] { 1 }, ShownPanels("Guipanels", 5));

        // Restarting reloads scene 0 but keeps the statics, so the car flags set by the confirm
        // still hold.
        Game.Start();
        Assert.True(CarSelectionManager.whitecar && !CarSelectionManager.bluecar);
        Run("click CarSelectionManager.SelectionBack");
        Assert.Equal(new[] { 0 }, ShownPanels("Guipanels", 5));
    }

    [Fact]
    public void BackOnTheFirstScreenQuitsWhenTheAdPluginHasNoAdvert()
    {
        // The first scene requests an advert once. The plug-in reports that none is shown, so back
        // reaches the game's own handler, which quits.
        Assert.Equal(1, Printed("StartAppWrapper.loadAd"));
        Run("key Escape");
        Assert.Equal(1, Printed("Application.Quit"));
    }

    [Fact]
    public void MenuStartOpensSavedLevelsAndCreditsLevelCoinsOnce()
    {
        // With 4 levels saved, buttons levelsPanel0 to levelsPanel4 open: five in all. The 700
        // pending level coins are added to the 100 once, because the level-complete flag is set,
        // giving 800.
        PlayerPrefs.SetInt("levels", 4);
        PlayerPrefs.SetInt("coins", 100);
        PlayerPrefs.SetInt("levelcoins", 700);
        GameManager._lvlcomplete = true;
        Run("click CarSelectionManager.SelectionBack");
        Assert.Equal(5, Enumerable.Range(0, 20).Count(i => Obj("levelsPanel" + i).GetComponent<Button>().interactable));
        Assert.True(Obj("levelsPanel4").GetComponent<Button>().interactable);
        Assert.True(Shown("unlockalllevelbtn"));
        Assert.Equal("800", Text("coins"));

        // On a second visit the coins stay at 800, so the credit is not repeated. With 19 levels
        // saved, all 20 buttons are open and the unlock-all button hides.
        PlayerPrefs.SetInt("levels", 19);
        Game.Start();
        Run("click CarSelectionManager.SelectionBack");
        Assert.Equal(800, PlayerPrefs.GetInt("coins"));
        Assert.False(Shown("unlockalllevelbtn"));
    }

    [Fact]
    public void MenuButtonsAndBackKeyShowOnePanel()
    {
        Run("click CarSelectionManager.SelectionBack");
        // Each button is expected to leave exactly one of the five menu panels shown.
        foreach (var (button, panel) in new[] { ("Play", 4), ("Exit", 2), ("Back", 0), ("Syes", 1), ("lback", 4), ("No", 0) })
        {
            Run("click GuiManager.GuiButtons " + button);
            Assert.Equal(new[] { panel }, ShownPanels("Guipanels", 5));
        }
        // Back from panel 0 opens the exit panel (2); a second back closes it again.
        Run("key Escape");
        Assert.Equal(new[] { 2 }, ShownPanels("Guipanels", 5));
        Run("key Escape");
        Assert.Equal(new[] { 0 }, ShownPanels("Guipanels", 5));
        Run("click GuiManager.GuiButtons Yes");
        Assert.Equal(1, Printed("Application.Quit"));
    }

    [Fact]
    public void GarageWrapsOverFourVehiclesWithPricesAndLocks()
    {
        // Only vehicle 2 is marked as owned; vehicle 0 is expected to be playable with no flag.
        // Vehicle 1 costs 5000 and stays locked, while vehicle 2 is playable.
        PlayerPrefs.SetInt("unlock2", 1);
        Run("click CarSelectionManager.SelectionBack", "click GuiManager.GuiButtons Play", "click GuiManager.Next");
        Assert.Equal(new[] { 1 }, ShownPanels("Bikes", 4));
        Assert.Equal("5000 $", Text("price"));
        Assert.True(Shown("locked_btn") && !Shown("play_button"));
        Run("click GuiManager.Next");
        Assert.Equal("10000 $", Text("price"));
        Assert.True(Shown("play_button") && !Shown("locked_btn"));
        // From vehicle 2, three steps back go 1, 0 and then wrap to 3 (15000, locked). The choice
        // is saved as "bike".
        Run("click GuiManager.Previous", "click GuiManager.Previous", "click GuiManager.Previous");
        Assert.Equal(new[] { 3 }, ShownPanels("Bikes", 4));
        Assert.Equal("15000 $", Text("price"));
        Assert.True(Shown("locked_btn") && !Shown("play_button"));
        Assert.Equal(3, PlayerPrefs.GetInt("bike"));
        Run("click GuiManager.Next");
        Assert.Equal(new[] { 0 }, ShownPanels("Bikes", 4));
        Assert.True(Shown("play_button"));

        // Garage re-checks the current vehicle's lock, so setting unlock3 afterwards makes vehicle
        // 3 playable.
        Run("click GuiManager.Previous", "click GuiManager.Garage");
        Assert.False(Shown("play_button"));
        PlayerPrefs.SetInt("unlock3", 1);
        Run("click GuiManager.Garage");
        Assert.True(Shown("play_button") && !Shown("locked_btn"));
    }

    [Fact]
    public void BuyingAVehicleTakesItsPriceOrShowsNoCoins()
    {
        PlayerPrefs.SetInt("coins", 12000);
        // Buying vehicle 2 takes its price, 12000 - 10000 = 2000, marks it owned and refreshes the
        // coin text.
        Run("click CarSelectionManager.SelectionBack", "click GuiManager.GuiButtons Play", "click GuiManager.Next", "click GuiManager.Next", "click GuiManager.PurchasBike");
        Assert.Equal(2000, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlock2"));
        Assert.Equal("2000", Text("coins"));
        Assert.True(Shown("play_button") && !Shown("locked_btn") && !Shown("nocoins"));

        // Vehicle 3 costs 15000, more than the 2000 left. Nothing is taken, it stays locked and
        // the no-coins message shows.
        Run("click GuiManager.Next", "click GuiManager.PurchasBike");
        Assert.Equal(2000, PlayerPrefs.GetInt("coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("unlock3"));
        Assert.True(Shown("nocoins") && Shown("locked_btn"));
        Run("select nocoins", "click GuiManager.closeerror");
        Assert.False(Shown("nocoins"));
    }

    [Fact]
    public void LevelSelectionShowsLoadingThenLoadsLevelsAfterThreeSeconds()
    {
        // Choosing level 10 shows the loading panel (3) and stores the level number. It loads
        // nothing at once and shows no interstitial the first time.
        Run("click CarSelectionManager.SelectionBack", "click GuiManager.GuiButtons Syes", "click GuiManager.lvlSelection 10");
        Assert.Equal(new[] { 3 }, ShownPanels("Guipanels", 5));
        Assert.Equal(10, GuiManager.lvlNumber);
        Assert.Equal(0, Printed("AdsManager.ShowInterstitial"));
        // 2.9 s is 174 frames, still in scene 1. The further 6 frames reach 180 frames (3.0 s),
        // within the 1e-6 margin of the due check, and scene 2 loads.
        Run("wait 2.9");
        Assert.Equal(1, Application.loadedLevel);
        Run("wait 0.1");
        Assert.Equal(2, Application.loadedLevel);

        // Choosing a second level does show an interstitial.
        Level(11);
        Assert.Equal(11, GuiManager.lvlNumber);
        Assert.Equal(1, Printed("AdsManager.ShowInterstitial"));
    }

    [Fact]
    public void StoredSoundIsAppliedInEveryScene()
    {
        // Stored sound value 2 means paused and 3 means playing. The value is applied in scene 0
        // at start, in the menu and in a level.
        PlayerPrefs.SetInt("Sound", 2);
        Game.Start();
        Assert.True(AudioListener.pause);

        Run("click CarSelectionManager.SelectionBack", "click GuiManager.SoundOff");
        Assert.Equal(3, PlayerPrefs.GetInt("Sound"));
        Assert.False(AudioListener.pause);
        Assert.True(Shown("Sound_On") && !Shown("Sound_Off"));
        Run("click GuiManager.SoundOn");
        Assert.Equal(2, PlayerPrefs.GetInt("Sound"));
        Assert.True(AudioListener.pause);
        Assert.True(Shown("Sound_Off") && !Shown("Sound_On"));
        PlayerPrefs.SetInt("Sound", 3);
        // "wait 0" still runs one frame, so each Update re-reads the stored value that the test
        // changed directly.
        Run("wait 0");
        Assert.True(Shown("Sound_On") && !AudioListener.pause);

        Run("click GuiManager.lvlSelection 1", "wait 3");
        PlayerPrefs.SetInt("Sound", 2);
        Run("wait 0");
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void LinksOpenTheirStorePages()
    {
        // Three menu links and one in-level link are expected to open four different https pages.
        Run("click CarSelectionManager.SelectionBack", "click GuiManager.Openlinks Rate", "click GuiManager.Openlinks Gif1", "click GuiManager.Openlinks Gif2");
        Level(1);
        Run("click GameManager.GameManagerButtons rate");
        Assert.Equal(4, Lines.Where(l => l.StartsWith("Application.OpenURL: opening https://")).Distinct().Count());
    }

    [Fact]
    public void RewardVideoRaisesTheRewardFlag()
    {
        Run("click CarSelectionManager.SelectionBack", "click GuiManager.watchforreward");
        Assert.True(GuiManager.coinsreward);
        Assert.Equal(1, Printed("AdsManager.Rewardedvideo"));
    }

    [Fact]
    public void LevelStartShowsTheChosenLevelAndCar()
    {
        // Two steps forward select vehicle 2, so Car2 is shown and the RCC camera follows its
        // transform.
        Run("click CarSelectionManager.SelectionBack", "click GuiManager.GuiButtons Play", "click GuiManager.Next", "click GuiManager.Next");
        // Level numbers count from 1 and the Levels objects from 0, so level 10 shows Levels9.
        // Level 10 allows 1 hit and level 11 allows 2.
        Run("click GuiManager.lvlSelection 10", "wait 3");
        Assert.True(Shown("Levels9") && !Shown("Levels8") && !Shown("Levels10"));
        Assert.True(Shown("Car2") && !Shown("Car0"));
        Assert.Same(Obj("Car2").transform, Obj("RCCcamera").GetComponent<RCC_Camera>().playerCar);
        Assert.Equal("1", Text("allowedhits"));

        Level(11);
        Assert.Equal("2", Text("allowedhits"));
    }

    [Fact]
    public void HudShowsEngineMessageAndHits()
    {
        Level(1);
        Assert.True(Shown("enginemessage"));
        // The engine message follows the engine flag, and a collision with an "obs" zone counts as
        // one hit.
        Run("engine on");
        Assert.False(Shown("enginemessage"));
        Run("engine off", "collide obs");
        Assert.True(Shown("enginemessage"));
        Assert.Equal("1", Text("gothits"));
    }

    [Fact]
    public void TooManyHitsFailTheLevel()
    {
        // Level 1 allows 1 hit, so only the second collision shows the hit camera. The fail panel
        // (2) appears between 1.9 s and 2.1 s later, and the game is slowed to a timeScale of
        // 0.0001.
        Level(1);
        Run("collide obs");
        Assert.False(Shown("hitcamera"));
        Run("collide obs");
        Assert.True(Shown("hitcamera"));
        Run("wait 1.9");
        Assert.False(Shown("GameplayPanels2"));
        Run("wait 0.2");
        Assert.Equal(new[] { 2 }, ShownPanels("GameplayPanels", 4));
        Assert.Equal(0.0001f, Time.timeScale);

        // Level 11 allows 2 hits, so the hit camera needs a third collision.
        Run("click GameManager.GameManagerButtons Home", "click GuiManager.lvlSelection 11", "wait 3", "collide obs", "collide obs");
        Assert.False(Shown("hitcamera"));
        Run("collide obs");
        Assert.True(Shown("hitcamera"));
    }

    [Fact]
    public void ParkingCompletesTheLevelAndNextCreditsTheCoins()
    {
        Level(1);
        // Outside a parking zone, the park button does not apply the handbrake. Entering "park"
        // shows the button and "parkout" hides it again.
        Run("click MainScript.Parkbutton", "wait 1");
        Assert.False(Obj("handbrake").GetComponent<RCC_UIController>().pressing);
        Assert.True(Shown("tparking0") && Shown("GameplayPanels0"));
        Run("trigger park");
        Assert.True(Shown("parkbtn"));
        Run("trigger parkout");
        Assert.False(Shown("parkbtn"));

        // Parking inside the zone applies the handbrake and swaps the level's T marker for its Y
        // marker. The orbit camera starts 2 s later.
        Run("trigger park", "click MainScript.Parkbutton");
        Assert.True(Obj("handbrake").GetComponent<RCC_UIController>().pressing);
        Assert.True(Shown("yparking0") && !Shown("tparking0"));
        Run("wait 1.9");
        Assert.False(Shown("camobj") || Shown("GameplayPanels0"));
        Run("wait 0.1");
        Assert.True(Shown("camobj"));
        // By 8.1 s after parking, the complete panel (1) shows with 350 coins for level 1, and one
        // level is saved.
        Run("wait 6.1");
        Assert.Equal(new[] { 1 }, ShownPanels("GameplayPanels", 4));
        Assert.False(Shown("camobj"));
        Assert.Equal("350", Text("levelcoinstext"));
        Assert.Equal(1, PlayerPrefs.GetInt("levels"));

        // Next returns to the menu's level panel, with the coins credited, level 2's button open
        // and normal speed restored.
        Run("click GameManager.GameManagerButtons Next");
        Assert.Equal(new[] { 1 }, ShownPanels("Guipanels", 5));
        Assert.Equal("350", Text("coins"));
        Assert.True(Obj("levelsPanel1").GetComponent<Button>().interactable);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Level 11 expects 3850 coins with no hits, 2750 with one and 2310 with two. The hit count is
    /// shown, and the saved 15 levels are not lowered by finishing level 11.
    /// </summary>
    [Theory]
    [InlineData(0, "3850")]
    [InlineData(1, "2750")]
    [InlineData(2, "2310")]
    public void LevelCoinsFollowTheHitsAndSavedLevelsNeverFall(int hits, string coins)
    {
        PlayerPrefs.SetInt("levels", 15);
        Level(11);
        for (var i = 0; i < hits; i++)
        {
            Run("collide obs");
        }
        Run("trigger park", "click MainScript.Parkbutton", "wait 8.1");
        Assert.Equal(coins, Text("levelcoinstext"));
        Assert.Equal(hits.ToString(), Text("totalhits"));
        Assert.Equal(15, PlayerPrefs.GetInt("levels"));
    }

    [Fact]
    public void ReverseGearShowsTheReverseCamera()
    {
        Level(1);
        // Gear slider value 1 shows the reverse camera and 0 hides it.
        Run("slider Gear 1");
        Assert.True(Shown("reversecam"));
        Run("slider Gear 0");
        Assert.False(Shown("reversecam"));
    }

    [Fact]
    public void InLevelButtonsPauseRestartAndGoHome()
    {
        Level(3);
        // Pause shows panel 3 at a timeScale of 0.0001, and Resume restores panel 0 and a
        // timeScale of 1.
        Run("click GameManager.GameManagerButtons Pause");
        Assert.Equal(new[] { 3 }, ShownPanels("GameplayPanels", 4));
        Assert.Equal(0.0001f, Time.timeScale);
        Run("click GameManager.GameManagerButtons Resume");
        Assert.Equal(new[] { 0 }, ShownPanels("GameplayPanels", 4));
        Assert.Equal(1f, Time.timeScale);

        // Restart reloads scene 2, the second "Loading scene 2" line, so the hit count resets
        // while level 3 (Levels2) stays selected. Home goes back to the menu's first panel.
        Run("collide obs", "click GameManager.GameManagerButtons Restart");
        Assert.Equal(2, Printed("Loading scene 2"));
        Assert.Equal("0", Text("gothits"));
        Assert.True(Shown("Levels2"));
        Run("click GameManager.GameManagerButtons Home");
        Assert.Equal(new[] { 0 }, ShownPanels("Guipanels", 5));
    }
}
