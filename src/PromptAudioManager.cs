using UnityEngine;

public class PromptAudioManager : MonoBehaviour
{
    public static PromptAudioManager instance;

    public AudioSource audioSource;
    public bool isPlayingAClip = false;
    [SerializeField] AudioClip intro;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        // A paused source is not playing either, so the clip counts as played out only while
        // the game runs.
        if (isPlayingAClip && !GameManager.instance.isPaused && !audioSource.isPlaying)
        {
            isPlayingAClip = false;
        }
    }

    public void BeginIntro()
    {
        audioSource.clip = intro;
        audioSource.Play();
        isPlayingAClip = true;
    }
}
