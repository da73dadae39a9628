/*
 * Base spawner whose two coroutines, started in Start, share difficultValue. Spawn waits
 * spawnStartTime, then keeps creating spawnedObject 16.5 units right of the camera at one of the
 * listed heights. DifficultUp, when enabled, raises difficultValue by 0.5 each period, which
 * shortens the wait between spawns. Subclasses may override Spawn and keep the same timing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectsGenerator : MonoBehaviour {
    public GameObject spawnedObject;
    protected Vector2 spawnPosition;
    public float[] yPositions;

    public float spawnStartTime;
    public float spawnPeriodTime;

    public float difficultStartTime;
    public float difficultPeriodTime;
    public float maxDifficultValue;
    public float difficultValue;

    public GameObject camera;

    public bool difficultFuncOn;

    protected virtual void Start() {
        StartCoroutine(Spawn(spawnStartTime, spawnPeriodTime));
        if (difficultFuncOn) StartCoroutine(DifficultUp(difficultStartTime, difficultPeriodTime, maxDifficultValue));
    }

    public virtual IEnumerator Spawn(float startTime, float period) {
        yield return new WaitForSeconds(startTime);
        while (true) {
            spawnPosition = new Vector2(camera.transform.position.x + 16.5f, yPositions[Random.Range(0, yPositions.Length)]);
            Instantiate (spawnedObject, spawnPosition, Quaternion.identity);
            // E.g. period 3 and difficultValue 1 gives a 2 s wait; a zero or negative result gives
            // no real delay.
            yield return new WaitForSeconds(period - difficultValue);
        }
    }

    public virtual IEnumerator DifficultUp(float startTime, float period, float maxValue) {
        yield return new WaitForSeconds(startTime);
        while (true) {
            // The test comes before the step, so the value can pass maxValue by up to 0.5; e.g.
            // max 1.2 stops at 1.5.
            if (difficultValue < maxValue) difficultValue += 0.5f;
            yield return new WaitForSeconds(period);
        }
    }
}
