/*
 * Runs one gameplay scene. Awake turns on the level object for GuiManager.lvlNumber. Start turns
 * on the car for GuiManager.CurrentBike, hands it to the RCC camera and shows the allowed hit
 * count. Each frame Update polls static flags set by MainScript and Cameramove and switches
 * GameplayPanels: 0 during play, 1 on completion, 2 on failure, 3 on pause. Time.timeScale is set
 * to 0.0001 to nearly freeze the scene while those panels show. levelcomplete writes progress and
 * coins to PlayerPrefs, and GameManagerButtons routes UI buttons by a string name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public GameObject Sound_On,Sound_Off;
    public GameObject Levels;
    public GameObject[] GameplayPanels;
    public static bool turnoffcam;
    public GameObject[] Car;
    public GameObject RCCcamera;
    //Levels Allowed Hits
    public int a = 1;
    /// <summary>
    /// a is shown as the allowed hits for levels 1 to 10, and b for every other level number.
    /// </summary>
    public int b = 2;

    public Text allowedhits;


    public Text gothits;

    public GameObject enginemessage;
    public Text totalhits;
    //levelcoins
    public Text levelcoinstext;
    public int levelcoinsint = 0;

    public static bool nextlevel = false;

    public static bool _lvlcomplete = false;

    /// <summary>
    /// Lets the ads run only on the first failure or completion in a scene; nothing sets it back to
    /// true.
    /// </summary>
    public bool isgameover = true;

    public string unityid;

    void Awake()
    {
        levelcoinsint = 0;
        // lvlNumber is 1-based, so level 3 turns on child index 2.
        Levels.transform.GetChild(GuiManager.lvlNumber - 1).gameObject.SetActive(true);
    }

	// Use this for initialization
	void Start () {

        // A missing "Removeads" key reads as 0, which counts as ads not removed.
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
            AdsManager.Instance.HideBanner();
        }
        _lvlcomplete = false;

        MainScript.gothitnow = 0;

        // Values 0 to 3 each turn on one car. The camera line below indexes Car with the same
        // value.
        if (GuiManager.CurrentBike == 0)
        {
            Car[0].SetActive(true);
        }
        else if (GuiManager.CurrentBike == 1)
        {
            Car[1].SetActive(true);
        }
        else if (GuiManager.CurrentBike == 2)
        {
            Car[2].SetActive(true);
        }
        else if (GuiManager.CurrentBike == 3)
        {
            Car[3].SetActive(true);
        }
        RCCcamera.GetComponent<RCC_Camera>().playerCar = Car[GuiManager.CurrentBike].transform;

        // Level 10 shows a (1); level 11 shows b (2).
        if (GuiManager.lvlNumber > 0 && GuiManager.lvlNumber < 11)
        {
            allowedhits.text = a.ToString();
        }
        else
        {
            allowedhits.text = b.ToString();
        }
	}
	
	// Update is called once per frame
    void Update()
    {
        // The engine prompt stays visible until the active car's engine is running.
        if (Car[GuiManager.CurrentBike].transform.GetComponent<RCC_CarControllerV3>().engineRunning)
        {
            enginemessage.SetActive(false);
        }
        else
        {
            enginemessage.SetActive(true);
        }
        gothits.text = MainScript.gothitnow.ToString();

        if (PlayerPrefs.GetInt("Sound", 0) >= 2)
        {
            AudioListener.pause = true;
        }
        if (PlayerPrefs.GetInt("Sound", 0) >= 3)
        {
            AudioListener.pause = false;
        }

        if (MainScript.levelfailed)
        {

            // Invoke waits in scaled time; clearing levelfailed keeps one call queued per failure.
            Invoke("levelfailed", 2);
            MainScript.levelfailed = false;
        }


        if (MainScript.carparked)
        {

            GameplayPanels[0].SetActive(false);
            MainScript.carparked = false;
        }

        // The flag is cleared after scheduling, so levelcomplete is queued once per signal.
        if (Cameramove.cameraat360)
        {
            Invoke("levelcomplete", 0);
            Time.timeScale = 0.0001f;
            Cameramove.cameraat360 = false;
        }
	}

    /// <summary>
    /// Runs 2 scaled seconds after MainScript reports a failure. It swaps the play panel for the
    /// failure panel and nearly freezes time.
    /// </summary>
    public void levelfailed()
    {
       

        if (isgameover)
        {
            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.ShowBannerAtTop();
                AdsManager.Instance.ShowUnityAdmobApplovin();
            }
            isgameover = false;
        }

        GameplayPanels[0].SetActive(false);
        GameplayPanels[2].SetActive(true);
   
        Time.timeScale = 0.0001f;
    }


    public void levelcomplete()
    {
        if (isgameover)
        {
            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.ShowBannerAtTop();
                AdsManager.Instance.ShowUnityAdmobApplovin();
            }
            isgameover = false;
        }
        // Stores the highest level reached and never lowers it.
        if (GuiManager.lvlNumber > PlayerPrefs.GetInt("levels"))
        {
            PlayerPrefs.SetInt("levels", GuiManager.lvlNumber);
        }

        GameplayPanels[1].SetActive(true);

        GameplayPanels[0].SetActive(false);


        totalhits.text = MainScript.gothitnow.ToString();


        turnoffcam = true;

 
        // The reward is a per-hit rate times the level number: level 4 with one hit gives 250 × 4
        // = 1000. Three or more hits leave levelcoinsint at its previous value, which Awake sets
        // to 0.
        if (MainScript.gothitnow == 0)
        {
            levelcoinsint = 350 * GuiManager.lvlNumber;
            levelcoinstext.text = levelcoinsint.ToString();

        }
        else if (MainScript.gothitnow == 1)
        {
            levelcoinsint = 250 * GuiManager.lvlNumber;
            levelcoinstext.text = levelcoinsint.ToString();

        }

        else if (MainScript.gothitnow == 2)
        {
            levelcoinsint = 210 * GuiManager.lvlNumber;
            levelcoinstext.text = levelcoinsint.ToString();

        }
        // The value overwrites the key; it is not added to an earlier total.
        PlayerPrefs.SetInt("levelcoins", levelcoinsint);
        _lvlcomplete = true;
        
        
    }


    /// <summary>
    /// Each name is checked separately, and an unknown name does nothing.
    /// </summary>
    public void GameManagerButtons(string btn)
    {
        if (btn == "Home")
        {
            // Time.timeScale is global and keeps its value across scene loads, so it is restored
            // to 1 after the near-freeze.
            Application.LoadLevel(1);
            Time.timeScale = 1;
        }

        if (btn == "rate")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.carparking.game");
        }


        if (btn == "Pause")
        {

            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.ShowInterstitial();
                AdsManager.Instance.ShowBannerAtTop();
            }
            GameplayPanels[0].SetActive(false);
            GameplayPanels[3].SetActive(true);
            Time.timeScale = 0.0001f;
        }
        if (btn == "Resume")
        {
            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.HideBanner();
            }
            GameplayPanels[3].SetActive(false);
            GameplayPanels[0].SetActive(true);
            Time.timeScale = 1;
        }
        if (btn == "Next")
        {
            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.HideBanner();
            }
            GameplayPanels[0].SetActive(false);
            Application.LoadLevel("MainMenu");
            // A static flag that survives the MainMenu load, so that scene can read it.
            nextlevel = true;
           
            Time.timeScale = 1;
        }

        if (btn == "Restart")
        {
            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.HideBanner();
            }
            // Reloads the current scene by its build index.
            Application.LoadLevel(Application.loadedLevel);
            GameplayPanels[2].SetActive(false);
            Time.timeScale = 1;
        }
    }
}
