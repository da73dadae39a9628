/*
 * Keeps this object across scene loads and destroys it if another object with the tag named by
 * audioObjectName already exists.
 */
using UnityEngine;

public class Soundtrack : MonoBehaviour {
    public string audioObjectName;

    private void Start() {
        DontDestroyOnLoad(this.gameObject);
        if (GameObject.FindGameObjectsWithTag(audioObjectName).Length > 1) {
            Destroy(this.gameObject);
        }
    }
}
