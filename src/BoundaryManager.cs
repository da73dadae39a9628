/*
 * Destroys any object entering its trigger, while the inherited FixedUpdate fades its own sprite
 * with the stage colour.
 */
using UnityEngine;

public class BoundaryManager : ObjectsManager {

    protected override void Start() {
        stageManager = FindObjectOfType<StageManager>();
        sr = GetComponent<SpriteRenderer>();
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other) {
            Destroy(other.gameObject);
        }
    }
}
