using UnityEngine;

public class Gear : MonoBehaviour {

    public static bool Reversegear;
    public static bool forwardgear = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Each branch only sets its flag to true; neither flag is ever cleared here.
        if (gameObject.GetComponent<UnityEngine.UI.Slider>().value == 1f)
        {
            Reversegear = true;
          
      
        }
        else if (gameObject.GetComponent<UnityEngine.UI.Slider>().value == 0f)
        {
            forwardgear = true;
          
   
        }
	}
}
