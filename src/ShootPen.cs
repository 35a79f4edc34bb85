using UnityEngine;

public class ShootPen : MonoBehaviour
{
    //Vector
    Vector2 velocity;

    //Object
    //Target : Where do we want to go?
    public Transform target;

    //Float
    public float speed;

    //Bool
    bool checkSound;

    public GameObject root;

    void Start()
    {
        checkSound = false;
    }


    void Update ()
    {
        //Check Tap & Mouse 
        if(Input.GetMouseButtonDown(0) && !checkSound)
        {
            // Set before launching so later taps neither replay the sound nor relaunch the pen.
            checkSound = true;
            SoundController.playSound(soundGame.swipe);
            CheckTouchScreen();
        }
	}


    void CheckTouchScreen()
    {
        //Start To Screen
        velocity = new Vector2(target.position.x - this.transform.position.x, target.position.y - this.transform.position.y);
        // Pen at (0,0) and target at (0,-4) give (0,-4), normalized to (0,-1), so velocity is
        // (0,-speed). Equal positions give zero velocity.
        velocity.Normalize();


        //When Touch , Pen Start Move 
        this.GetComponent<Rigidbody2D>().velocity = velocity * speed;
    }
    public void DestroyRoot()
    {
        root.SetActive(false);
    }

}
