/*
 * Plays or stops one background AudioSource through the static S, which is assigned in Start.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager S;

    public AudioSource backgroundMusic;

    void Start() {
        S = this;
    }
     
    void Update() {
        
    }
    public void playMusic() {
        backgroundMusic.Play();
    }

    public void stopMusic() {
        backgroundMusic.Stop();
    }
}
