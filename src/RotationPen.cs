/*
 * Swings the object about z by sin(Time.time * speed) * angleMax degrees until the first mouse
 * press disables this component.
 */
using UnityEngine;

public class RotationPen : MonoBehaviour
{
    //Float
    public float angleMax;
    public float speed;

	void Start () 
    {

	}
	

	void Update ()
    {
        //Disable
        if(Input.GetMouseButtonDown(0))
        {
            this.gameObject.GetComponent<RotationPen>().enabled = false;
        }
        this.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * speed) * angleMax);
	}
}
