/*
 * Keeps one persistent audio object across scene loads and plays indexed sound effects through it.
 * The static AudioVolume records whether sound is on (1) or off (0) for the menu scripts that
 * toggle it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static float AudioVolume = 1f;

    private static AudioManager Instance;

    public AudioClip[] Sound;
    public AudioSource BackGroundMusicSource;
    public AudioSource ClickAndBallHitSoundsSource;

    private void Awake()
    {
        Singlton();
    }

    private void Singlton()
    {
        if (!Instance)
        {
            Instance = this;
        }
        else
        {
            // Destroy waits for the frame's end; hidden now, this copy is never what
            // GameObject.Find("AudioManager") returns.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void CallSound(int SoundNO)
    {
        // Sound indices in use are 0 for button clicks and 1 to 3 for ball hits; an index past the
        // array throws.
        ClickAndBallHitSoundsSource.PlayOneShot(Sound[SoundNO], AudioVolume);
    }

    public void SoundOnOrOff(bool OnOrOff)
    {
        if(OnOrOff)
        {
            AudioVolume = 1;
            ClickAndBallHitSoundsSource.volume = 1;
            // Music plays at half the effect volume while sound is on.
            BackGroundMusicSource.volume = 0.5f;
        }
        else
        {
            AudioVolume = 0;
            ClickAndBallHitSoundsSource.volume = 0;
            BackGroundMusicSource.volume = 0;
        }
    }
}
