using UnityEngine;

public class Enemy : MonoBehaviour
{
    public static Enemy instance;

    public AudioClip policeSiren;

    private void Awake()
    {
        instance = this;
    }

    public void GO_KillPlayer(int value)
    {
        // Sets the dead flag first, so it is already set when GameOver runs.
        GameManager.instance.playerIsDead = true;
        GameManager.instance.GameOver();
    }
}
