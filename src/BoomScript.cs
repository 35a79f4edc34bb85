/*
 * Ends the round when anything enters the bomb's trigger. It destroys the intruder, deactivates
 * every active balloon and bomb (itself included), and plays an explosion. After one second it
 * clears the remaining life icons and calls the game manager's game over. The n field carries the
 * stored life count from the hit to that delayed call.
 */
using UnityEngine;

public class BoomScript : MonoBehaviour {
    private GameManager gameManager;
    private Floor floor;
    public GameObject particleBoom;
    private int n;

	void Start ()
    {
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        floor = FindObjectOfType(typeof(Floor)) as Floor;
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        n = PlayerPrefs.GetInt("IconPencil");
        // The stored count is lives left and icons are indexed from zero, so n becomes the index
        // of the last shown icon; with 3 stored, icon 2 hides now and icons 0 and 1 hide in
        // CallGameOver.
        n--;
        floor.iconPencil[n].SetActive(false);
        Destroy(col.gameObject);
        HidenObjectScreen();
        Instantiate(particleBoom, transform.position, Quaternion.identity);
        SoundController.playSound(soundGame.boom);
        // Invoke still runs on the deactivated object; neither deactivating nor disabling cancels
        // it.
        Invoke("CallGameOver", 1f);
    }
    public void HidenObjectScreen()
    {
        // FindObjectsOfType returns only active objects, so anything already hidden is skipped.
        Balloons[] obj1 = FindObjectsOfType(typeof(Balloons)) as Balloons[];
        foreach (Balloons iObj1 in obj1)
        {
            iObj1.gameObject.SetActive(false);
        }
        BoomScript[] obj2 = FindObjectsOfType(typeof(BoomScript)) as BoomScript[];
        foreach(BoomScript iObj2 in obj2)
        {
            iObj2.gameObject.SetActive(false);
        }
    }
    private void CallGameOver()
    {
        for(int i = 0; i < n; i++)
        {
            floor.iconPencil[i].SetActive(false);
        }
        gameManager.GameOver();
        PlayerPrefs.SetInt("IconPencil", 3);
    }
}
