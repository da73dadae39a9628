/*
 * Box obstacle that follows the stage colour fade and narrows once at spawn as the level runs
 * longer.
 */
using UnityEngine;

public class BoxManager : ObjectsManager {
    public int value;
    float xScale = 1.1f;

    protected override void Start() {
        base.Start();
        DifficultUp(difficultUpTime);
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
    }

    private void DifficultUp(float upTime) {
        // Whole seconds since load divided by difficultUpTime; from 4 steps on, the width stays at
        // 0.7.
        value = (int)Time.timeSinceLevelLoad / difficultUpTime;

        // E.g. value 2 gives xScale 1.1 - 0.2 = 0.9.
        if (value <= 3) {
            for (int i = 0; i < value; i++) {
                xScale -= 0.1f;
            }
        } else {
            for (int i = 0; i < 4; i++) {
                xScale -= 0.1f;
            }
        }
        transform.localScale = new Vector3(xScale, 1, 1);
    }
}
