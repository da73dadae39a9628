/*
 * Turns screen touches on three GUITexture buttons into player control. Update reads every touch:
 * holding right or left sets a flag, any touch that ends clears both flags and restores the
 * default spin, and a touch that begins on the jump button while grounded pushes the player up and
 * right. FixedUpdate refreshes grounded with a short downward raycast and turns the flags into the
 * spin speed that PlayerManager applies.
 */
using UnityEngine;

public class TouchButtonsManager : MonoBehaviour {
    public PlayerManager playerManager;
    public GUITexture jumpButton;
    public GUITexture rightButton;
    public GUITexture leftButton;

    public bool grounded;
    public bool jump;
    public bool falling;
    public bool moveRight;
    public bool moveLeft;

    private void Awake() {
        playerManager = playerManager.GetComponent<PlayerManager>();
    }

    void Update () {
        if (Input.touchCount > 0) {

            for (int i = 0; i < Input.touchCount; i++) {
                var touch = Input.GetTouch(i);
                if (touch.phase != TouchPhase.Ended) {
                    if (rightButton.HitTest(touch.position, Camera.main)) {
                        moveRight = true;
                    }
                    if (leftButton.HitTest(touch.position, Camera.main)) {
                        moveLeft = true;
                    }
                } else {
                    // Any ending touch clears both flags, even one that was not on either button.
                    moveRight = moveLeft = false;
                    playerManager.angularSpeed = 451.95f;
                }
            }

            for (int i = 0; i < Input.touchCount; i++) {
                var touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began ) {
                    // grounded comes from the last FixedUpdate.
                    if (jumpButton.HitTest(touch.position, Camera.main) && grounded) {
                        // Impulses of 18 up and 2 right.
                        playerManager.GetComponent<Rigidbody2D>().AddForce(Vector3.up * 18, ForceMode2D.Impulse);
                        playerManager.GetComponent<Rigidbody2D>().AddForce(Vector3.right * 2, ForceMode2D.Impulse);
                    }
                }
            }
        }
    }

    private void FixedUpdate() {
        CheckGround();
        if (moveRight) {
            playerManager.angularSpeed = 1100;
        }
        // If both flags are set, left wins because it is applied second.
        if (moveLeft) {
            playerManager.angularSpeed = 50;
        }
    }

    private void CheckGround() {
        // Casts 0.8 units down from the player's position; any collider hit counts as ground.
        if (Physics2D.Raycast(playerManager.transform.position, Vector2.down, 0.8f).collider != null) {
            grounded = true;
        }
        else {
            grounded = false;
        }
    }
}
