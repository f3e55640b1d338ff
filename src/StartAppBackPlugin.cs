using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
        StartApp.StartAppWrapper.loadAd();
	}
	
	// Update is called once per frame
	void  Update () 
	{
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The game quits only when the plugin reports that it did not consume the back press.
            if (!(StartApp.StartAppWrapper.onBackPressed(this.gameObject.name)))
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
