/*
 * Runs a parking level from the player car: it counts obstacle collisions to fail the level, shows
 * the park button inside a park trigger, and finishes parking once that button is pressed.
 * Parkbutton sets the handbrake flag, the next Update calls finalparking to swap the level's
 * marker objects, and camobj is switched back on two seconds later. State passes through static
 * fields, including GameManager.turnoffcam and Gear.Reversegear, which Update clears after acting
 * on them.
 */
using UnityEngine;

public class MainScript : MonoBehaviour {
	public static bool parktriggered=false;

	public GameObject hitcamera;

	public GameObject parkbtn;
	public GameObject camobj;
	public GameObject[] yparking;
	public GameObject[] tparking;
	public static bool ishandbrakepressed;
	public static bool  carparked;
	public GameObject reversecam;
	public static bool nextlevel;
	public static bool levelfailed;
	public AudioClip clapping;
	AudioSource audio;
	/// <summary>
	/// Obstacle hits in the current level; Start sets it to zero, and Update sets it to zero again
	/// once the level fails.
	/// </summary>
	public static int gothitnow;
	public static MainScript instance;
	// Use this for initialization
	void Start () {
		
		instance = this;
		gothitnow = 0;
		audio = GetComponent<AudioSource> ();

	}
	
	// Update is called once per frame
	void Update () {

		// Levels 1 to 10 fail on the second obstacle hit, and any other level number fails on the
		// third. For example, on level 12 hits one and two pass and hit three fails.
		if (GuiManager.lvlNumber > 0 && GuiManager.lvlNumber < 11) {
			if (gothitnow >= 2) {
				hitcamera.SetActive (true);
				levelfailed = true;
				gothitnow = 0;
			}

			}
			else if(gothitnow >= 3) {
				hitcamera.SetActive (true);
				levelfailed = true;
				gothitnow = 0;
			}

		if (GameManager.turnoffcam) {
			camobj.SetActive (false);
			GameManager.turnoffcam = false;
		}
		if (Gear.Reversegear) {
			reversecam.SetActive (true);
			// Clearing the flag leaves the reverse camera on until Gear.forwardgear is seen true.
			Gear.Reversegear = false;
		} else if (Gear.forwardgear) {
			reversecam.SetActive (false);
		}

		// Both flags must be set: the car is inside a park trigger and the park button was
		// pressed. Clearing them makes finalparking run once.
		if (parktriggered && ishandbrakepressed) {
			Invoke ("finalparking", 0f);
			parktriggered = false;
			ishandbrakepressed = false;

			carparked = true;

		}
		// While carparked stays true, this schedules camerarotation again every frame, each call
		// two seconds out.
		if (carparked) {
			Invoke ("camerarotation", 2f);

			}
		
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "park") {
			parkbtn.SetActive (true);
			parktriggered = true;
		}
		// Leaving the zone hides the button but leaves parktriggered set.
		if (other.gameObject.tag == "parkout") {
			parkbtn.SetActive (false);
		}
	}
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "obs") {
			gothitnow++;
		}
	}

	public void Parkbutton(){
		// Presses are ignored outside a park trigger. The handbrake UI control is found by its tag
		// and held down.
		if (parktriggered) {
			GameObject.FindGameObjectWithTag ("handbrake").GetComponent<RCC_UIController> ().pressing = true;
			ishandbrakepressed = true;
			}


		
	}
	public void finalparking(){
		// Level N uses index N - 1, so level 3 enables yparking[2] and disables tparking[2].
		// Levels outside 1 to 20 change nothing, and both arrays need an entry for each level
		// played.
		if (GuiManager.lvlNumber == 1) {
			yparking [0].SetActive (true);
			tparking [0].SetActive (false);
		} else if (GuiManager.lvlNumber == 2) {
			yparking [1].SetActive (true);
			tparking [1].SetActive (false);
		} else if (GuiManager.lvlNumber == 3) {
			yparking [2].SetActive (true);
			tparking [2].SetActive (false);
		} else if (GuiManager.lvlNumber == 4) {
			yparking [3].SetActive (true);
			tparking [3].SetActive (false);
		} else if (GuiManager.lvlNumber == 5) {
			yparking [4].SetActive (true);
			tparking [4].SetActive (false);
		} else if (GuiManager.lvlNumber == 6) {
			yparking [5].SetActive (true);
			tparking [5].SetActive (false);
		} else if (GuiManager.lvlNumber == 7) {
			yparking [6].SetActive (true);
			tparking [6].SetActive (false);
		} else if (GuiManager.lvlNumber == 8) {
			yparking [7].SetActive (true);
			tparking [7].SetActive (false);
		} else if (GuiManager.lvlNumber == 9) {
			yparking [8].SetActive (true);
			tparking [8].SetActive (false);
		} else if (GuiManager.lvlNumber == 10) {
			yparking [9].SetActive (true);
			tparking [9].SetActive (false);
		} else if (GuiManager.lvlNumber == 11) {
			yparking [10].SetActive (true);
			tparking [10].SetActive (false);
		} else if (GuiManager.lvlNumber == 12) {
			yparking [11].SetActive (true);
			tparking [11].SetActive (false);
		} else if (GuiManager.lvlNumber == 13) {
			yparking [12].SetActive (true);
			tparking [12].SetActive (false);
		} else if (GuiManager.lvlNumber == 14) {
			yparking [13].SetActive (true);
			tparking [13].SetActive (false);
		} else if (GuiManager.lvlNumber == 15) {
			yparking [14].SetActive (true);
			tparking [14].SetActive (false);
		} else if (GuiManager.lvlNumber == 16) {
			yparking [15].SetActive (true);
			tparking [15].SetActive (false);
		} else if (GuiManager.lvlNumber == 17) {
			yparking [16].SetActive (true);
			tparking [16].SetActive (false);
		} else if (GuiManager.lvlNumber == 18) {
			yparking [17].SetActive (true);
			tparking [17].SetActive (false);
		} else if (GuiManager.lvlNumber == 19) {
			yparking [18].SetActive (true);
			tparking [18].SetActive (false);
		} else if (GuiManager.lvlNumber == 20) {
			yparking [19].SetActive (true);
			tparking [19].SetActive (false);
		}
	}
	public void camerarotation(){
		camobj.SetActive (true);
	}
}
