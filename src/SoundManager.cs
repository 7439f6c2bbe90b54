using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    private AudioSource audioSource;

    private void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Before any SoundManager wakes, instance is null and this throws.
    /// </summary>
    public static void PlaySound(AudioClip clip)
    {
        instance.audioSource.PlayOneShot(clip);
    }
}
