/*
 * Empty marker; game over finds objects that carry it and hides them.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconPencil : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {
    }
}
