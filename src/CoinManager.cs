/*
 * Spins a coin about the vertical axis and plays its sound when the player touches it.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour {

    public float rotateSpeed;

    private void Update() {
        transform.RotateAround(transform.position, Vector3.up, Time.deltaTime * rotateSpeed);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            // Scoring and destroying the coin happen in PlayerManager's trigger handler.
            GetComponent<AudioClipPlayer>().AudioClipPlay();
        }
    }
}
