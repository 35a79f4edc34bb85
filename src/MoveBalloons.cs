/*
 * Moves a balloon upward every frame; when a Player-tagged collider enters its trigger, it sets
 * the GameManager's checkPen, adds 10 to score, plays a sound and spawns particles.
 */
using UnityEngine;

public class MoveBalloons : MonoBehaviour
{
    public float speed;

    //GamaManager
    GameManager gameManager;

    //ParticleBallons
    public GameObject particleBalloons;

    void Start ()
    {
        //Find
        gameManager = FindObjectOfType (typeof(GameManager)) as GameManager;
    }


    void Update ()
    {
        //Move Baloons
        this.transform.Translate (Vector2.up * speed * Time.deltaTime);
    }


    void OnTriggerEnter2D (Collider2D col)
    {
        //Check Player
        if(col.tag == "Player")
        {
            //Check Pen
            gameManager.checkPen = true;

            //Game
            gameManager.score += 10;
            SoundController.playSound(soundGame.balloons);
            // Destruction waits until the end of the frame, so the particle spawn below still
            // reads this object's position.
            Destroy(this.gameObject);

            //Particle
            Instantiate(particleBalloons, this.transform.position, Quaternion.identity);
        }
    }
}
