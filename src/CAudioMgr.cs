/*
 * Every clip plays once through one AudioSource, made on its own GameObject along with the
 * manager.
 */
using UnityEngine;

public class CAudioMgr {
    public AudioSource Source = new GameObject("AudioMgr").AddComponent<AudioSource>();

    // Plays the clip once.
    public void PlaySound(AudioClip clip, string name, bool loop, bool stopOthers, bool music) {
        Source.PlayOneShot(clip);
    }
}
