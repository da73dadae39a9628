/*
 * Ties a UI Toggle to the AudioSource on the object named Music and stores the choice under the
 * Music preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicToggleActivator : MonoBehaviour {
    private AudioSource musicObject;
    private Toggle toggle;

    private void Awake() {
        musicObject = GameObject.Find("Music").GetComponent<AudioSource>();
        toggle = GetComponent<Toggle>();
 

        // Anything other than "off", including a missing key, means on, so music is enabled by
        // default.
        if (PlayerPrefs.GetString("Music") != "off") {
            musicObject.enabled = true;
            toggle.isOn = true;
        } else {
            musicObject.enabled = false;
            toggle.isOn = false;
        }
    }

    /// <summary>
    /// Called when the toggle changes; reads the new state, applies it and saves "on" or "off".
    /// </summary>
    public void SetMusic() {
        if (toggle.isOn == false) {
            musicObject.enabled = false;
            PlayerPrefs.SetString("Music", "off");
        } else {
            musicObject.enabled = true;
            PlayerPrefs.SetString("Music", "on");
        }
    }   
}
