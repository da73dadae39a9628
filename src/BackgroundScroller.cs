/*
 * Scrolls a material's main texture horizontally at a constant rate.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour {
    public Material material;
    public float scrollSpeed;
    public float x;

    private void Start() {
        
    }

    private void Update() {
        // Wraps the offset into 0..1; e.g. speed 0.1 at time 12 s gives 0.2.
        x = Mathf.Repeat(Time.time * scrollSpeed, 1);
        Vector2 offset = new Vector2(x, 0);
        material.SetTextureOffset("_MainTex", offset);
    }
}
