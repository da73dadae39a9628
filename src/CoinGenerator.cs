/*
 * Spawns coins in bursts ahead of the camera at random heights within a range, instead of at the
 * base class's listed heights.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinGenerator : ObjectsGenerator {
    public float yMinSpawnPosition;
    public float yMaxSpawnPosition;

    public override IEnumerator Spawn(float startTime, float period) {
        yield return new WaitForSeconds(startTime);
        while (true) {
            // Random.Range is drawn again on each loop test, so the burst size varies and is not
            // one fixed draw from 2 to 5.
            for (int i = 0; i < Random.Range(2, 6); i++) {
                spawnPosition = new Vector2(camera.transform.position.x + 16.5f, Random.Range(yMinSpawnPosition, yMaxSpawnPosition));
                Instantiate(spawnedObject, spawnPosition, Quaternion.identity);
                yield return new WaitForSeconds(0.25f);
            }
            // The pause between bursts shrinks as the base DifficultUp coroutine raises
            // difficultValue.
            yield return new WaitForSeconds(period - difficultValue);
        }
    }
}
