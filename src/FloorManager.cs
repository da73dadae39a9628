/*
 * Recycles a floor piece: once the camera is 8 units past it, the piece jumps to 8 units ahead of
 * the camera at yPosition, while still fading with the stage colour.
 */
using UnityEngine;

public class FloorManager : ObjectsManager {
    public float yPosition;
    public float endPosition;
    public float speed;
    public GameObject camera;

    protected override void Start() {
        base.Start();
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (camera.transform.position.x - gameObject.transform.position.x >= 8) {
            gameObject.transform.position = new Vector3(camera.transform.position.x + 8, yPosition, 0);
        }
    }
}
