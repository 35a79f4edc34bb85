/*
 * Instantiates playerPrefab at this object's position once on Start; each later SpawnPlayers call
 * adds another copy.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpawnPens : MonoBehaviour
{
    //Prefab
    public GameObject playerPrefab;

	void Start () 
    {
        SpawnPlayers();
	}
	

    public void SpawnPlayers ()
    {
        Instantiate (playerPrefab, this.transform.position, Quaternion.identity);
    }
}
