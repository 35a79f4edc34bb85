/*
 * Each time any collider enters its trigger, the balloon marks the current pen as having hit, adds
 * its point value to the shared score and swaps itself for a particle effect.
 */
using UnityEngine;

public class Balloons : MonoBehaviour
{
    private GameManager gameManager;
    public GameObject particleBalloons;
    public int point;

	// Use this for initialization
	void Start ()
    {
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager; 
	}
	void OnTriggerEnter2D(Collider2D col)
    {
        gameManager.checkPen = true;
        gameManager.score = gameManager.score + point;
        SoundController.playSound(soundGame.balloons);
        Destroy(this.gameObject);
        Instantiate(particleBalloons, transform.position, Quaternion.identity);
    }
}
