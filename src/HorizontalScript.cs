using UnityEngine;


/// <summary>
/// Moves left and right around initalPositionX within rangeMax, flipping direction at each edge.
/// </summary>
public class HorizontalScript : MonoBehaviour
{
    public float rangeMax;
    public float direction;
    public float initalPositionX;
    public float speed;
    // Use this for initialization
    void Start ()
    {
     
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Direction should be 1 or -1; 0 leaves the object still unless it starts past an edge.
        transform.position = new Vector2(transform.position.x + direction * Time.deltaTime * speed,transform.position.y);
        // The position can overshoot the edge by one frame's step before the direction flips back.
        if (transform.position.x > initalPositionX + rangeMax)
        {
            direction = -1.0f;
        }
        if (transform.position.x < initalPositionX - rangeMax)
        {
            direction = 1.0f;
        }
    }
}
