/*
 * Base for obstacles that follow the stage colour. Start looks up the StageManager and components
 * and starts alpha at the current shade; each FixedUpdate paints alpha as a grey, then steps it
 * toward 0 when stageColorFlag is 1 or toward 1 when it is -1.
 */
using UnityEngine;

public class ObjectsManager : MonoBehaviour {
    protected StageManager stageManager;

    protected Rigidbody2D rb;
    protected SpriteRenderer sr;
    
    protected float alpha;

    public int difficultUpTime;

    protected virtual void Start() {
        stageManager = FindObjectOfType<StageManager>();
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();

        if (stageManager.stageColorFlag == -1) alpha = 1;
        if (stageManager.stageColorFlag == 1) alpha = 0;
    }

    protected virtual void FixedUpdate() {
        sr.color = new Vector4(alpha, alpha, alpha, 255);
        ColorChange();
    }

    protected virtual void ColorChange() {
        // The rate is 2 per second, so a full switch takes about half a second; alpha may step a
        // little past 0 or 1.
        if (stageManager.stageColorFlag == 1 && alpha > 0) alpha -= Time.deltaTime * 2;  
        if (stageManager.stageColorFlag == -1 && alpha < 1) alpha += Time.deltaTime * 2;
    }
}
