/*
 * Judges each pen that reaches the floor trigger. At start it hides life icons to match the static
 * life count and records the balloons that have the "balloon" tag. Each landing then completes the
 * level, hands over to the next pen after a hit, or costs a life and ends the game when none
 * remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Floor : MonoBehaviour
{
    public GameObject[] iconPencil;
    private SpawnPens spawnPens;
    public GameObject gameManager;
    List<GameObject> Balloons;
    
	// Use this for initialization
	void Start ()
    {
        spawnPens = FindObjectOfType<SpawnPens>();
        // Icons are indexed from zero: 2 lives hides icon 2, 1 life hides icons 2 and 1, and any
        // other value hides none.
        if(GameManager.iPencil == 2)
        {
            iconPencil[GameManager.iPencil].SetActive(false);
        }
        else if(GameManager.iPencil == 1)
        {
            iconPencil[2].SetActive(false);
            iconPencil[GameManager.iPencil].SetActive(false);
        }
        Balloons = new List<GameObject>(GameObject.FindGameObjectsWithTag("balloon"));
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (AllBalloonsDestroyed())
        {
            gameManager.GetComponent<GameManager>().LevelComplate();
        }
        else if (gameManager.GetComponent<GameManager>().checkPen)
        {
            col.GetComponent<ShootPen>().DestroyRoot();
            gameManager.GetComponent<GameManager>().checkPen = false;
            spawnPens.SpawnPlayers();
        }
        else
        {
            Destroy(col.gameObject);
            // A miss: with 3 lives this drops to 2, hides icon 2 and stores 2 before the next pen
            // spawns; reaching 0 hides icon 0, schedules game over and stores 3 for the next
            // round.
            GameManager.iPencil = GameManager.iPencil - 1;
            if (GameManager.iPencil == 2)
            {
                iconPencil[GameManager.iPencil].SetActive(false);
                PlayerPrefs.SetInt("IconPencil", GameManager.iPencil);
                col.GetComponent<ShootPen>().DestroyRoot();
                spawnPens.SpawnPlayers();
                
            }
            if (GameManager.iPencil == 1)
            {
                iconPencil[GameManager.iPencil].SetActive(false);
                PlayerPrefs.SetInt("IconPencil", GameManager.iPencil);
                col.GetComponent<ShootPen>().DestroyRoot();
                spawnPens.SpawnPlayers();
                
            }
            if (GameManager.iPencil == 0)
            {

                iconPencil[GameManager.iPencil].SetActive(false);
                Invoke("ShowOver", .5f);
                PlayerPrefs.SetInt("IconPencil", 3);
            }
        }
    }
    bool AllBalloonsDestroyed()
    {
        // Destroyed objects compare equal to null, so this holds once every recorded balloon is
        // gone, and also for a level with no tagged balloons.
        return Balloons.All(x => x == null);
    }
    private void ShowOver()
    {
        gameManager.GetComponent<GameManager>().GameOver();
    }
}
