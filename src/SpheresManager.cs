/*
 * Spins a sphere group from a random starting angle, moves its parent right at 4 units per second
 * and destroys the object after destroyTime. The spin speed grows once at spawn with level time.
 */
using UnityEngine;

public class SpheresManager : MonoBehaviour {
    public GameObject parentObject;

    public float rotateSpeed;
    public float destroyTime;
    public int difficultUpTime;

    Quaternion quat;

    private void Start() {
        transform.SetPositionAndRotation(transform.position, Quaternion.AngleAxis(Random.Range(0, 180), transform.forward));
        Destroy(gameObject, destroyTime);
        DifficultUp(difficultUpTime);
    }

    void Update() {
        transform.RotateAround(transform.position, Vector3.forward, Time.deltaTime * rotateSpeed);

        // Velocity is set on the parent's Rigidbody2D every frame, so the parent needs one.
        transform.parent.GetComponent<Rigidbody2D>().velocity = Vector3.right * 4;
    }

    private void DifficultUp(float upTime) {
        // Steps count from 30 s; e.g. difficultUpTime 15 at 60 s gives (60 - 30) / 15 = 2 and adds
        // 40; at most 80 is added.
        int value = ((int)Time.timeSinceLevelLoad - 30) / difficultUpTime;
        if (value <= 3) {
            for (int i = 0; i < value; i++) {
                rotateSpeed += 20;
            }
        } else {
            for (int i = 0; i < 4; i++) {
                rotateSpeed += 20;
            }
        }
    }
}
