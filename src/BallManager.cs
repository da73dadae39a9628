/*
 * Drives a spinning ball obstacle that picks one random shade at spawn, knocks the player away and
 * destroys itself on contact, and may bounce off the floor. Its bounce mode is chosen once at
 * Start from how long the level has been running, so later balls can move more. The inherited
 * colour fade is not applied, because FixedUpdate is overridden without calling the base.
 */
using UnityEngine;

public class BallManager : ObjectsManager {
    public float angularSpeed;
    public float jumpForceModule;

    public int value;

    public float[] alphasArray;
    public float startAlpha;

    private int movementIndex;
    private int movementIndexLimit;

    protected override void Start() {
        base.Start();
        GenerateAlpha();
        // The same value goes into r, g and b, so the ball is a grey shade taken from alphasArray;
        // PlayerManager compares startAlpha with alphasArray[0] to decide what a hit does.
        sr.color = new Vector4(startAlpha, startAlpha, startAlpha, 255);
        DifficultUp(difficultUpTime);
    }
    protected override void FixedUpdate() {
        rb.angularVelocity = -angularSpeed;
    }

    private void OnCollisionEnter2D(Collision2D other) {

        // The ball is destroyed at the end of the frame, so the switch below still runs for this
        // contact.
        if (other.gameObject.tag == "Player") {
            other.rigidbody.AddForce((other.gameObject.transform.position - gameObject.transform.position).normalized * 8, ForceMode2D.Impulse);
            Destroy (gameObject);
        }

        // Mode 0 never bounces, mode 1 bounces with jumpForceModule and mode 2 with 1.5 times
        // that, each time it touches the Floor.
        switch (movementIndex) {
            case 1:
                if (other.gameObject.tag == "Floor") {
                    rb.AddForce(Vector2.up * jumpForceModule, ForceMode2D.Impulse);
                }
                break;
            case 2:
                if (other.gameObject.tag == "Floor") {
                    rb.AddForce(Vector2.up * jumpForceModule * 1.5f, ForceMode2D.Impulse);
                }
                break;
        }
    }

    private void GenerateAlpha() {
        startAlpha = alphasArray[Random.Range(0, alphasArray.Length)];
    }

    private void DifficultUp(float upTime) {
        // The cast applies to timeSinceLevelLoad before the division, so this is whole seconds
        // divided by difficultUpTime using integer division.
        value = (int)Time.timeSinceLevelLoad / difficultUpTime;

        // The limit ends as value + 1, capped at 3; e.g. difficultUpTime 20 at 45 s gives value 2
        // and limit 3.
        if (value < 3) {
            for (int i = 0; i <= value; i++) {
                movementIndexLimit++;
            }
        } else {
            for (int i = 0; i <= 2; i++) {
                movementIndexLimit++;
            }
        }
        // Integer Random.Range excludes the upper bound, so the mode is 0..limit-1; a limit of 1
        // always gives mode 0.
        movementIndex = Random.Range(0, movementIndexLimit);
    }

}
