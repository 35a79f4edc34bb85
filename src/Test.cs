using UnityEngine;

public class Test : MonoBehaviour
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
            this.gameObject.GetComponent<Test>().enabled = false;

            // Re-enables after one second. Invoke still fires while this component is disabled or
            // the object is deactivated.
            Invoke("GunRotation", 1.0f);
        }
        this.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * speed) * angleMax);
	}

    void GunRotation()
    {
        this.gameObject.GetComponent<Test>().enabled = true;
    }
}
