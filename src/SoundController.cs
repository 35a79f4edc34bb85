/*
 * Plays one of five clips through the AudioSource on the object that set the static instance,
 * choosing the clip by the soundGame value passed to playSound. Other scripts call playSound
 * without holding a reference, and it always goes through instance.
 */
using UnityEngine;

public enum soundGame { balloons, boom, next,endArrow ,swipe}


public class SoundController : MonoBehaviour
{
    public AudioClip soundBalloons;
    public AudioClip soundBoom;
    public AudioClip soundNext;
    public AudioClip soundEndarrow;
    public AudioClip soundSwipe;

    /// <summary>
    /// Set in Start, so it stays null before then, and a playSound call in that window would throw.
    /// </summary>
    public static SoundController instance;

    void Start () 
    {
        instance = this;
    }

    /// <summary>
    /// PlayOneShot lets clips overlap instead of cutting off one that is already playing.
    /// </summary>
    public static void playSound (soundGame currentSound)
    {
        switch (currentSound)
        {
            case soundGame.balloons:
                    //Play
                    instance.GetComponent<AudioSource>().PlayOneShot(instance.soundBalloons);
                    break;

            case soundGame.boom:
                //Play
                instance.GetComponent<AudioSource>().PlayOneShot(instance.soundBoom);
                break;

            case soundGame.next:
                //Play
                instance.GetComponent<AudioSource>().PlayOneShot(instance.soundNext);
                break;

            case soundGame.endArrow:
                //Play
                instance.GetComponent<AudioSource>().PlayOneShot(instance.soundEndarrow);
                break;

            case soundGame.swipe:
                //Play
                instance.GetComponent<AudioSource>().PlayOneShot(instance.soundSwipe);
                break;

        }
    }

}
