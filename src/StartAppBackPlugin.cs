/*
 * Loads a StartApp ad at start; on Escape, quits unless StartAppWrapper.onBackPressed returns
 * true.
 */
using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour
{

	void Start()
	{
		StartAppWrapper.loadAd();
	}
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) == true)
		{
			if (!StartAppWrapper.onBackPressed(gameObject.name))
			{
				exit();
			}
		}
	}
	void exit()
	{
		Application.Quit();
	} 

}
