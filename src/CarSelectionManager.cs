/*
 * Lets the player pick one of three cars, saves the pick under the "car" PlayerPrefs key and
 * mirrors it into static flags that other scenes can read. Start restores the audio pause and the
 * car flags from PlayerPrefs. nextv and previousv step a single visible preview through pos[0] to
 * pos[2] and show or hide the arrow buttons at each end. CarslectionBtn then saves whichever
 * preview is active and loads MainMenu.
 */
using UnityEngine;

public class CarSelectionManager : MonoBehaviour {

    public GameObject[] pos;
    public GameObject nextbtn;
    public GameObject previousbtn;

    public static bool bluecar;
    public static bool whitecar;
    public static bool redcar;
    public static bool uptolevelselection;

	
    // Use this for initialization
    void Start()
    {
        // A "Sound" value of 2 pauses audio, 3 or more unpauses it, and 0 or 1 leaves the current
        // state alone.
        if (PlayerPrefs.GetInt("Sound", 0) >= 2)
        {
            AudioListener.pause = true;
        }
        if (PlayerPrefs.GetInt("Sound", 0) >= 3)
        {
            AudioListener.pause = false;
        }

        // Saved values 2, 3 and 4 map to blue, white and red; any other value leaves all three
        // flags as they were.
        if (PlayerPrefs.GetInt("car", 0) == 2)
        {
            bluecar = true;
            whitecar = false;
            redcar = false;
        }

        if (PlayerPrefs.GetInt("car", 0) == 3)
        {
            whitecar = true;
            bluecar = false;
            redcar = false;
        }

        if (PlayerPrefs.GetInt("car", 0) == 4)
        {
            redcar = true;
            whitecar = false;
            bluecar = false;
        }
         
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Only moves forward from pos[0] or pos[1]; with pos[2] showing it does nothing, so exactly
    /// one preview must be active.
    /// </summary>
    public void nextv()
    {
        if (pos[0].activeSelf)
        {
            pos[0].SetActive(false);
            pos[1].SetActive(true);
            pos[2].SetActive(false);
            previousbtn.SetActive(true);
        }

        else if (pos[1].activeSelf)
        {
            pos[1].SetActive(false);
            pos[2].SetActive(true);
            pos[0].SetActive(false);
            // pos[2] is the last preview, so the next button is hidden here.
            nextbtn.SetActive(false);
            previousbtn.SetActive(true);
        }
    }



    /// <summary>
    /// Mirror of nextv; from pos[0] it does nothing.
    /// </summary>
    public void previousv()
    {
        if (pos[2].activeSelf)
        {
            pos[2].SetActive(false);
            pos[1].SetActive(true);
            pos[0].SetActive(false);
            nextbtn.SetActive(true);

        }

        else if (pos[1].activeSelf)
        {
            pos[1].SetActive(false);
            pos[0].SetActive(true);
            pos[2].SetActive(false);
            nextbtn.SetActive(true);
            previousbtn.SetActive(false);
        }
    }


    /// <summary>
    /// The checks are separate ifs, so if several previews were active the later index would win.
    /// The static flags keep their values after MainMenu loads.
    /// </summary>
    public void CarslectionBtn()
    {
        if (pos[0].activeSelf)
        {
            bluecar = true;
            whitecar = false;
            redcar = false;
            PlayerPrefs.SetInt("car", 2);
        }


        if (pos[1].activeSelf)
        {
            whitecar = true;
            bluecar = false;
            redcar = false;
            PlayerPrefs.SetInt("car", 3);
        }

        if (pos[2].activeSelf)
        {
            redcar = true;
            bluecar = false;
            whitecar = false;
            PlayerPrefs.SetInt("car", 4);
        }
        Application.LoadLevel("MainMenu");
        uptolevelselection = true;
    }

    public void SelectionBack()
    {
        Application.LoadLevel("MainMenu");
    }
}
