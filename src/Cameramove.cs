using UnityEngine;

public class Cameramove : MonoBehaviour {

    public Transform Target;
    public float cameraangle;
    public static bool cameraat360;
    public float rotationangle = 0.5f;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Rotates by a fixed amount per frame, so orbit speed depends on frame rate.
        transform.RotateAround(Target.position, Vector3.up, rotationangle);
        cameraangle += .5f;
        // The flag is raised after 360 frames (180 / 0.5), whatever rotationangle is.
        if(cameraangle>=180){
            cameraat360 = true;
        }
    }
}
