/*
 * Shows or hides its own game object; Start and Update do nothing.
 */
using UnityEngine;

public class SelectRanking : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {

	}

    public void Open()
    {
        gameObject.SetActive(true);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
