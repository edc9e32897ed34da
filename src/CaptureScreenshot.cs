using UnityEngine;

public class CaptureScreenshot : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	    // Fires every frame while the key is held, so holding it saves many files.
	    if(Input.GetKey("c"))
        {
            doCaptureScreen();
        }
	}

    public void doCaptureScreen()
    {
        // The counter is stored so that screenshots taken in later sessions do not overwrite
        // earlier ones.
        int index = PlayerPrefs.GetInt("CaptureScreenshotIndex", 0);
        Application.CaptureScreenshot("Screenshot"+ index + ".png");
        index++;
        PlayerPrefs.SetInt("CaptureScreenshotIndex", index);
    }
}
