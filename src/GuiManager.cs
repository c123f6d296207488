/*
 * Runs the main menu: it switches between panels in the Guipanels array, credits and shows coins,
 * unlocks level buttons, and handles bike browsing, bike purchases, sound and ads. All progress
 * lives in PlayerPrefs keys such as "coins", "levels", "unlock1" to "unlock3", "Removeads" and
 * "Sound", and the screen is rebuilt from them. Static flags are the hand-off with other scripts:
 * GameManager sets _lvlcomplete and nextlevel, and CarSelectionManager sets uptolevelselection.
 * Each flag is reset once it is handled. A level pick stores lvlNumber, shows panel 3 and loads
 * the "Levels" scene three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuiManager : MonoBehaviour
{
    /// <summary>
    /// Code indexes panels 0 to 4, so the array needs at least five entries. lvlNumber is static,
    /// so the chosen level is still set after the scene load that lvlSelection starts.
    /// </summary>
    public GameObject[] Guipanels; public static int lvlNumber;
    public GameObject Sound_On, Sound_Off;
    public GameObject levelsPanel;
    /// <summary>
    /// CurrentBike wraps between 0 and 3 in Next and Previous, so Bikes needs at least four
    /// entries. Being static, it keeps its value when the menu scene reloads.
    /// </summary>
    public  GameObject[] Bikes;   public static int CurrentBike;
    public GameObject locked_btn, play_button;public GameObject nocoins; public Text coins;
    public GameObject removeadsbutton,unlockalllevelbtn;
    public Text price; public int totalcoins;public static bool coinsreward;public GameObject errormessage;
    /// <summary>
    /// Assigned in Start, so it is unset until this component has started.
    /// </summary>
    public static GuiManager instance;

    // Use this for initialization
    void Start()
    {
        instance = this;
        // Clears any leftover coin-reward flag from an earlier visit, before watchforreward can
        // set it.
        coinsreward = false;

        // Only the value 0 shows the banner and only 1 hides the remove-ads button. Any other
        // stored value does neither.
        if (PlayerPrefs.GetInt("Removeads")==0)
        {
            AdsManager.Instance.ShowBannerAtTop();

        }
        if(PlayerPrefs.GetInt("Removeads")==1){
            removeadsbutton.SetActive(false);
        }
        // With "levels" at 19, the loop below enables buttons 0 to 19, so all 20 level buttons are
        // open and the unlock-all button is hidden.
        if (PlayerPrefs.GetInt("levels") == 19)
        {
            unlockalllevelbtn.SetActive(false);
        }
        // Credits the last level's "levelcoins" once, then clears the flag so coming back to the
        // menu again does not add them a second time.
        if (GameManager._lvlcomplete == true)
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + PlayerPrefs.GetInt("levelcoins"));
            GameManager._lvlcomplete = false;
        }
        coins.text = PlayerPrefs.GetInt("coins").ToString();

        // The bound is inclusive, so a stored 0 still enables the first button. levelsPanel needs
        // at least "levels" + 1 children.
        for (int i = 0; i <= PlayerPrefs.GetInt("levels"); i++)
        {
            levelsPanel.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
        // Coming back from car selection opens panel 1 directly instead of panel 0. The flag is
        // then cleared so later visits start normally.
        if (CarSelectionManager.uptolevelselection==true)
        {
         
            Guipanels[0].SetActive(false);
            Guipanels[1].SetActive(true);
            Guipanels[2].SetActive(false);
            Guipanels[3].SetActive(false);
            CarSelectionManager.uptolevelselection = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so coin changes made by other scripts (such as reward ads) show
        // up without a direct call.
        coins.text = PlayerPrefs.GetInt("coins").ToString();
        // A stored 3 passes both checks. This block pauses audio, then the next block unpauses it,
        // so 3 ends as sound on and 2 as sound off. At the default 0 neither block runs and the
        // scene's own button state stays.
        if (PlayerPrefs.GetInt("Sound", 0) >= 2)
        {
            Sound_On.SetActive(false);
            Sound_Off.SetActive(true);
            AudioListener.pause = true;
        }
        if (PlayerPrefs.GetInt("Sound", 0) >= 3)
        {
            Sound_On.SetActive(true);
            Sound_Off.SetActive(false);
            AudioListener.pause = false;
        }
        // Consumed once, so the level list opens on the frame after GameManager sets the flag and
        // not on later frames.
        if (GameManager.nextlevel == true)
        {
            GameManager.nextlevel = false;
            Guipanels[1].SetActive(true);
            Guipanels[0].SetActive(false);
        }
        // Escape toggles between panel 0 and panel 2 only. On any other panel it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Guipanels[0].activeSelf==true)
            {
                Guipanels[0].SetActive(false);
                Guipanels[2].SetActive(true);
            }
            else if (Guipanels[2].activeSelf==true)
            {
                Guipanels[0].SetActive(true);
                Guipanels[2].SetActive(false);
            }
        }
    }
    public void watchforreward()
    {
        // Static flag set before the rewarded video is requested, so other code can tell this
        // request was for coins. Start resets it.
        coinsreward = true;
        AdsManager.Instance.Rewardedvideo();
    }
   public void closeerror()
    {
        // Hides whatever the EventSystem reports as selected. On a button click, that is the
        // clicked object itself.
        EventSystem.current.currentSelectedGameObject.SetActive(false);
    }
    public void Next()
    {
        // Steps forward with wraparound: 3 becomes 0.
        CurrentBike++;
        if (CurrentBike > 3)
        {
            CurrentBike = 0;
        }
        // All bikes are hidden first so that only the selected one stays visible.
        foreach (GameObject g in Bikes)
        {
            g.SetActive(false);
        }
        Bikes[CurrentBike].SetActive(true);
        // The choice is saved under "bike" on every step, including locked bikes.
        PlayerPrefs.SetInt("bike", CurrentBike);
        // The price shown is index × 5000, so bike 2 reads "10000 $". This matches the cost that
        // PurchasBike deducts for that bike.
        price.text = (CurrentBike * 5000).ToString() + " $";
        // Bike 0 needs no unlock key and is always playable. Bikes 1 to 3 show play or locked
        // according to their "unlockN" key.
        if (CurrentBike == 0)
        {
            play_button.SetActive(true);
            locked_btn.SetActive(false);
        }
        if (PlayerPrefs.GetInt("unlock1") == 1)
        {
            if (CurrentBike == 1)
            {
                play_button.SetActive(true);
                locked_btn.SetActive(false);
            }
        }
        else
        {
            if (CurrentBike == 1)
            {
                play_button.SetActive(false);
                locked_btn.SetActive(true);
            }
        }
        if (PlayerPrefs.GetInt("unlock2") == 1)
        {
            if (CurrentBike == 2)
            {
                play_button.SetActive(true);
                locked_btn.SetActive(false);
            }
        }
        else
        {
            if (CurrentBike == 2)
            {
                play_button.SetActive(false);
                locked_btn.SetActive(true);
            }
        }
        if (PlayerPrefs.GetInt("unlock3") == 1)
        {

            if (CurrentBike == 3)
            {
                play_button.SetActive(true);
                locked_btn.SetActive(false);
            }
        }
        else
        {
            if (CurrentBike == 3)
            {
                play_button.SetActive(false);
                locked_btn.SetActive(true);
            }
        }
    }
    public void Previous()
    {
        // Steps back with wraparound: 0 becomes 3. The rest mirrors Next.
        CurrentBike--;
        if (CurrentBike < 0)
        {
            CurrentBike = 3;
        }
        foreach (GameObject g in Bikes)
        {
            g.SetActive(false);
        }
        Bikes[CurrentBike].SetActive(true);
        PlayerPrefs.SetInt("bike", CurrentBike);
        price.text = (CurrentBike * 5000).ToString() + " $";
        if (CurrentBike == 0)
        {
            play_button.SetActive(true);
            locked_btn.SetActive(false);
        }
        if (PlayerPrefs.GetInt("unlock1") == 1)
        {
            if (CurrentBike == 1)
            {
                play_button.SetActive(true);
                locked_btn.SetActive(false);
            }
        }
        else
        {
            if (CurrentBike == 1)
            {
                play_button.SetActive(false);
                locked_btn.SetActive(true);
            }
        }
        if (PlayerPrefs.GetInt("unlock2") == 1)
        {
            if (CurrentBike == 2)
            {
                play_button.SetActive(true);
                locked_btn.SetActive(false);
            }
        }
        else
        {
            if (CurrentBike == 2)
            {
                play_button.SetActive(false);
                locked_btn.SetActive(true);
            }
        }
        if (PlayerPrefs.GetInt("unlock3") == 1)
        {

            if (CurrentBike == 3)
            {
                play_button.SetActive(true);
                locked_btn.SetActive(false);
            }
        }
        else
        {
            if (CurrentBike == 3)
            {
                play_button.SetActive(false);
                locked_btn.SetActive(true);
            }
        }
    }
    public void Garage()
    {
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
          
        }
        // Unlike Next and Previous, this only turns the play button on for owned bikes. For a
        // locked bike, both buttons keep their current state.
        if (CurrentBike == 0)
        {
            play_button.SetActive(true);
            locked_btn.SetActive(false);
        }
        if (PlayerPrefs.GetInt("unlock1") == 1&&CurrentBike==1)
        {

                play_button.SetActive(true);
            locked_btn.SetActive(false);

        }
        if (PlayerPrefs.GetInt("unlock2") == 1 && CurrentBike == 2)
        {

                play_button.SetActive(true);
            locked_btn.SetActive(false);

        }
        if (PlayerPrefs.GetInt("unlock3") == 1 && CurrentBike == 3)
        {
                play_button.SetActive(true);
            locked_btn.SetActive(false);

        }
    }
    /// <summary>
    /// The cost is the current index × 5000 coins. Bike 0 and any other index buy nothing and only
    /// refresh the coin text.
    /// </summary>
    public void PurchasBike()
    {
        if (CurrentBike == 1)
        {
            // Example: with 7000 coins, bike 1 leaves 2000 and sets "unlock1". With 4000 coins,
            // only the nocoins panel appears and nothing is deducted.
            if (PlayerPrefs.GetInt("coins") >= 5000)
            {
               PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 5000);
                PlayerPrefs.SetInt("unlock1",1);
                play_button.SetActive(true);
                locked_btn.SetActive(false);
                coins.text = PlayerPrefs.GetInt("coins").ToString();
            }
            else
            {
                nocoins.SetActive(true);
            }
            
        }
        else if (CurrentBike == 2)
        {
            if (PlayerPrefs.GetInt("coins") >= 10000)
            {
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 10000);
                PlayerPrefs.SetInt("unlock2", 1);
                play_button.SetActive(true);
                locked_btn.SetActive(false);

                coins.text = PlayerPrefs.GetInt("coins").ToString();

            }
            else
            {
                nocoins.SetActive(true);
            }
        }
        else if (CurrentBike == 3)
        {
            if (PlayerPrefs.GetInt("coins") >= 15000)
            {
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 15000);
                PlayerPrefs.SetInt("unlock3", 1);
                play_button.SetActive(true);
                locked_btn.SetActive(false);
                coins.text = PlayerPrefs.GetInt("coins").ToString();
            }
            else
            {
                nocoins.SetActive(true);
            }
        }
        coins.text = PlayerPrefs.GetInt("coins").ToString();
    }
    /// <summary>
    /// Each key shows exactly one panel and hides the others. "Yes" quits the application, and an
    /// unknown key changes nothing.
    /// </summary>
    public void GuiButtons(string btn)
    {
        if (btn=="Play")
        {
            Guipanels[0].SetActive(false);
            Guipanels[1].SetActive(false);
            Guipanels[2].SetActive(false);
            Guipanels[3].SetActive(false);
            // "Play" and "lback" both lead to panel 4.
            Guipanels[4].SetActive(true);
        }
        if (btn=="Exit")
        {
            Guipanels[0].SetActive(false);
            Guipanels[1].SetActive(false);
            Guipanels[2].SetActive(true);
            Guipanels[3].SetActive(false);
            Guipanels[4].SetActive(false);
        }
        if (btn=="Back")
        {
            Guipanels[0].SetActive(true);
            Guipanels[1].SetActive(false);
            Guipanels[2].SetActive(false);
            Guipanels[3].SetActive(false);
            Guipanels[4].SetActive(false);
        }
        if (btn == "Yes")
        {
             Application.Quit();
        }
        if (btn == "No")
        {
            Guipanels[0].SetActive(true);
            Guipanels[1].SetActive(false);
            Guipanels[2].SetActive(false);
            Guipanels[3].SetActive(false);
            Guipanels[4].SetActive(false);
        }
        if (btn=="Syes")
        {
            Guipanels[0].SetActive(false);
            Guipanels[1].SetActive(true);
            Guipanels[2].SetActive(false);
            Guipanels[3].SetActive(false);
            Guipanels[4].SetActive(false);
        }
        if (btn=="lback")
        {
            Guipanels[0].SetActive(false);
            Guipanels[1].SetActive(false);
            Guipanels[2].SetActive(false);
            Guipanels[3].SetActive(false);
            Guipanels[4].SetActive(true);
        }
    }
   /// <summary>
   /// Sets lvlNumber, swaps panel 1 for panel 3, and schedules the scene load. Levels 11 to 20 also
   /// request an interstitial ad first, and levels 1 to 10 do not.
   /// </summary>
   public void lvlSelection(string lvl)
    {

        if (lvl=="1")
        {
            lvlNumber = 1;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
     else   if (lvl == "2")
        {
            lvlNumber = 2;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "3")
        {
            lvlNumber = 3;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "4")
        {
            lvlNumber = 4;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "5")
        {
            lvlNumber = 5;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "6")
        {
            lvlNumber = 6;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "7")
        {
            lvlNumber = 7;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "8")
        {
            lvlNumber = 8;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "9")
        {
            lvlNumber = 9;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if(lvl=="10")
        {
            lvlNumber = 10;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "11")
        {

            // For level 11 the ad is requested before lvlNumber is set. Levels 12 to 20 set up
            // first and then request it.
            AdsManager.Instance.ShowInterstitial();
            lvlNumber = 11;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
        }
        else if (lvl == "12")
        {
            lvlNumber = 12;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        else if (lvl == "13")
        {
            lvlNumber = 13;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        else if (lvl == "14")
        {
            lvlNumber = 14;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        else if (lvl == "15")
        {
            lvlNumber = 15;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        else if (lvl=="16")
        {
            lvlNumber = 16;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        else if (lvl == "17")
        {
            lvlNumber = 17;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        else if (lvl == "18")
        {
            lvlNumber = 18;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        else if (lvl == "19")
        {
            lvlNumber = 19;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        else if (lvl == "20")
        {
            lvlNumber = 20;
            Guipanels[1].SetActive(false);
            Guipanels[3].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
        // Runs even when lvl matches no case, so the scene still loads with the previous
        // lvlNumber. Invoke finds the method by its name string, so renaming sceneload breaks this
        // call.
        Invoke("sceneload", 3f);
    }
    public void sceneload()
    {
        // Loads the scene by name, so a scene called "Levels" must be in the build.
        Application.LoadLevel("Levels");
    }
    public void Openlinks(string btn)
    {
        // Each key opens one fixed external page. Unknown keys do nothing.
        if (btn=="Rate")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.parking.simulation");
        }
   else if(btn=="Gif1")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.prison.escape");
        }
        else if (btn == "Gif2")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.police.chase&hl=en");
        }
    }

    /// <summary>
    /// Despite its name, this mutes: it pauses audio, shows the Sound_Off button, and stores 2,
    /// which Update then treats as muted on every frame.
    /// </summary>
    public void SoundOn()
    {
        Sound_On.SetActive(false);
        Sound_Off.SetActive(true);
        AudioListener.pause = true;
        PlayerPrefs.SetInt("Sound", 2);
    }
    /// <summary>
    /// Unmutes and stores 3. Update then keeps audio unpaused, because its second check wins for
    /// that value.
    /// </summary>
    public void SoundOff()
    {
        Sound_On.SetActive(true);
        Sound_Off.SetActive(false);
        AudioListener.pause = false;
        PlayerPrefs.SetInt("Sound", 3);
    }
}
