using UnityEngine;

public class RateButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Called from the button's click event; the review URL is chosen by GlobalData.
    /// </summary>
    public void OpenReviewUrl()
    {
        GlobalData.OpenReviewUrl();
    }
}
