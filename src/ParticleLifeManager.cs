/*
 * Counts lifeTime down by frame time and destroys its GameObject once the countdown reaches zero
 * or below.
 */
using UnityEngine;

public class ParticleLifeManager : MonoBehaviour
{
    //Time
	public float lifeTime;

    float lifeTimeSeconds;

    void Start () 
    {
        lifeTimeSeconds = lifeTime;
	}
	

	void Update ()
    {
        //Start to time
        lifeTimeSeconds -= Time.deltaTime;
        if(lifeTimeSeconds <= 0)
        {
            //Destroy Partcile
            Destroy(this.gameObject);
        }
	}
}
