/*
 * Binds a UI Toggle to an AudioSource found by name and keeps its on/off state in PlayerPrefs
 * under that same name. Awake restores the saved state into both the toggle and the source, and
 * SetVolume, called when the toggle changes, writes the new state back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {
    private AudioSource audioClip;
    private Toggle audioToggle;

    public string audioObjectName;
    public AudioSource[] soundsObjects;

    private void Awake() {
        audioClip = GameObject.Find(audioObjectName).GetComponent<AudioSource>();

        // SetVolume reads audioToggle, which is set only here, for objects named MusicToggle or
        // SoundToggle.
        if (gameObject.name == "MusicToggle" || gameObject.name == "SoundToggle") {
            audioToggle = GetComponent<Toggle>();
            // Any saved value other than "on", including no saved value, starts the source
            // disabled.
            if (PlayerPrefs.GetString(audioObjectName) == "on")
            {
                audioClip.enabled = audioToggle.isOn = true;
            }
            else
            {
                audioClip.enabled = audioToggle.isOn = false;
            }
        }
    }

    public void SetVolume() {
        if (audioToggle.isOn == false) {
            audioClip.enabled = false;
            PlayerPrefs.SetString(audioObjectName, "off");
        } else {
            audioClip.enabled = true;
            PlayerPrefs.SetString(audioObjectName, "on");
        }
    }
} 
