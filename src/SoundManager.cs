using UnityEngine;

/// <summary>
/// Plays the game's sounds where they happen and its music on its own AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum Sound { laser, hit, dying, explosion, dungeonMusic }

    public static SoundManager Instance;

    public AudioClip[] clips; // one per Sound, in its order
    AudioSource musicSource;

    void Awake() {
        Instance = this;
        musicSource = GetComponent<AudioSource>();
    }

    public void playSound(Sound sound, Vector3 position) {
        AudioSource.PlayClipAtPoint(clips[(int)sound], position);
    }

    public void playMusic(Sound sound) {
        musicSource.clip = clips[(int)sound];
        musicSource.loop = true;
        musicSource.Play();
    }
}
