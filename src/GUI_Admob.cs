/*
 * Keeps two toggles working as a male/female choice, mirrors the choice in isMale, and presets the
 * input field's text on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_Admob : MonoBehaviour
{
    public InputField inputField;
    public Toggle tg_Male;
    public Toggle tg_Female;
    public bool isMale;

	// Use this for initialization
	void Start () {
        inputField.text = "13";
    }

    public void ToggleClick(Toggle tg)
    {
        if(tg == tg_Male && tg_Male.isOn == true)
        {
            Debug.Log("male");
            isMale = true;            
        }
        else if(tg == tg_Female && tg_Female.isOn == true)
        {
            Debug.Log("female");
            isMale = false;
        }
        // Both toggles are reset from isMale. Unchecking the selected toggle therefore checks it
        // again, so exactly one toggle stays on.
        tg_Male.isOn = isMale;
        tg_Female.isOn = !isMale;
    }

}
