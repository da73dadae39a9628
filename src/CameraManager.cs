/*
 * Moves the camera's rigidbody right at a constant speed, set again every frame.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

    [SerializeField] private float speed;

    private Rigidbody2D rb;

    private void Start() {
        rb = GetComponent <Rigidbody2D>();
    }

    private void Update() {
        rb.velocity = Vector2.right * speed;
    }
}
