using UnityEngine;

public class TapToShoot : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            //Save
            PlayerPrefs.SetInt("TapShoot", 1);

            // Records the tap in PlayerPrefs, then deactivates so only the first tap counts.
            this.gameObject.SetActive(false);
        }
	}
}
