/*
 * Plays an AudioSource found by name, but only while the stored Sounds preference is "on".
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioClipPlayer : MonoBehaviour {
    public string audioOnjectName;
    public AudioSource[] audioObject;

    private void Awake() {
        // Writes into slot 0, so the array must already hold at least one element.
        audioObject[0] = GameObject.Find(audioOnjectName).GetComponent<AudioSource>();
    }

    public void AudioClipPlay() {
        if (PlayerPrefs.GetString("Sounds") == "on") {
            audioObject[0].Play();
        } else return;
    }
}
