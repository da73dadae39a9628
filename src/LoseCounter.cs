/*
 * Counts losses from zero each time this component starts; callers raise the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseCounter : MonoBehaviour {
    public int loseCount;

    private void Start() {
        loseCount = 0;
    }

    public void LoseCountIncrease() {
        loseCount++;
    }
}
