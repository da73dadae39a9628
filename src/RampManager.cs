/*
 * Ramp obstacle that follows the stage colour and narrows once at spawn as the level runs longer.
 */
using UnityEngine;

public class RampManager : ObjectsManager {
    private float xScale = 2;

    protected override void Start() {
        base.Start();
        DifficultUp(difficultUpTime);
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
    }

    private void DifficultUp(float upTime) {
        // Steps count from 60 s; before that, value is 0 or negative and xScale stays 2. E.g.
        // difficultUpTime 20 at 100 s gives (100 - 60) / 20 = 2, so xScale is 1.6; 3 steps at most
        // give 1.4.
        int value = ((int)Time.timeSinceLevelLoad - 60) / difficultUpTime;
        if (value <= 3) {
            for (int i = 0; i < value; i++) {
                xScale -= 0.2f;
            }
        } else {
            for (int i = 0; i < 3; i++) {
                xScale -= 0.2f;
            }
        }
        transform.localScale = new Vector3(xScale, 1.2f, 1);
    }
}
