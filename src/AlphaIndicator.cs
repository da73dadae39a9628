/*
 * Slides a UI marker left and right every frame so that its position mirrors the player's alpha
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaIndicator : MonoBehaviour {
    public PlayerManager playerManager;

    private RectTransform rect;
    private float x;

    private void Awake() {
        rect = GetComponent<RectTransform>();
    }

    private void Update() {
        x = playerManager.alpha;
        // Maps alpha 0..1 to x -160..160; e.g. alpha 0.5 gives x 0, the centre.
        rect.localPosition = new Vector2(x * 320 - 160, 0);
    }
}
