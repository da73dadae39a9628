/*
 * Ties a UI Toggle to the first six child AudioSources of the object named Sounds and keeps the
 * choice in the Sounds preference, which AudioClipPlayer also reads before playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundsToggleActivator : MonoBehaviour {
    private Toggle toggle;

    private Transform soundsTransform;

    private void Awake() {
        soundsTransform = GameObject.Find("Sounds").GetComponent<Transform>();
        toggle = GetComponent<Toggle>();

        // Any value other than "off", including no saved value, turns sounds on.
        if (PlayerPrefs.GetString("Sounds") != "off") {
            toggle.isOn = true;
            // Sounds needs at least six children, each with an AudioSource; GetChild throws past
            // the last child.
            for (int i = 0; i < 6; i++) {
                soundsTransform.GetChild(i).GetComponent<AudioSource>().enabled = true;
            }
        } else {
            toggle.isOn = false;
            for (int i = 0; i < 6; i++) {
                soundsTransform.GetChild(i).GetComponent<AudioSource>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Called when the toggle changes; saves the new state and enables or disables the same six
    /// sources.
    /// </summary>
    public void SetSounds() {
        if (toggle.isOn == false) {
            PlayerPrefs.SetString("Sounds", "off");
                for (int i = 0; i < 6; i++) {
                soundsTransform.GetChild(i).GetComponent<AudioSource>().enabled = false;
            }
        } else {
            PlayerPrefs.SetString("Sounds", "on");
            for (int i = 0; i < 6; i++) {
                soundsTransform.GetChild(i).GetComponent<AudioSource>().enabled = true;
            }
        }
    }
}
