/*
 * Public hooks that set or clear UIManager.instance.readyToLoad and play the police siren clip
 * held by Enemy.instance.
 */
using UnityEngine;

public class FadeFinishing : MonoBehaviour
{
    public void FinishedFading()
    {
        UIManager.instance.readyToLoad = true;
    }

    public void Fading()
    {
        UIManager.instance.readyToLoad = false;
    }

    public void PoliceSiren()
    {
        SoundManager.PlaySound(Enemy.instance.policeSiren);
    }
    
}
