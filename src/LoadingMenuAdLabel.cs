using UnityEngine;
using UnityEngine.UI;

public class LoadingMenuAdLabel : MonoBehaviour {

    public Text AdText;
    public GameObject labelBG;

	// Use this for initialization
	void Start () {
        // When ads are ignored, both the backdrop and the text are cleared, so no empty label
        // shows.
        if (UserPrefs.isIgnoreAds)
        {
            labelBG.SetActive(false);
            AdText.text = string.Empty;
        }
        else
        {
            labelBG.SetActive(true);

            AdText.text = "Any Purchase will remove ads";
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
