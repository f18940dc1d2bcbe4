using UnityEngine;

/// <summary>
/// Plays the game's sounds.
/// </summary>
public class audioManager : MonoBehaviour
{
    private AudioSource effectSource;

    public static audioManager GetInstance()
    {
        return ADManager.GetInstance<audioManager>.Instance();
    }

    void Awake()
    {
        effectSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the Resources AudioClip at path once.
    /// </summary>
    public void PlaySoundEffect(string path)
    {
        effectSource.PlayOneShot(Resources.Load<AudioClip>(path));
    }
}
