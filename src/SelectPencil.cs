/*
 * Saves its index i under the SelectPencil PlayerPrefs key when UpdatePencil is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectPencil : MonoBehaviour
{
    public int i;
	
    void Start () 
    {
		
	}
	
	public void UpdatePencil ()
    {
        PlayerPrefs.SetInt ("SelectPencil", i);
	}
}
