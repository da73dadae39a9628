/*
 * Controls the player ball, whose grey level alpha drifts every physics step; reaching either end
 * of 0..1 ends the run. Balls, spheres and coins change alpha or add points and push the score to
 * StageManager for display, and spheres can start the stage colour switch by setting
 * stageManager.onCoroutine, which also pauses the drift. On a loss it plays a sound, counts the
 * loss, picks an animator trigger, spawns a tinted effect, saves the best score and hides itself
 * and the pause button.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {
    public StageManager stageManager;
    public GameObject camera;
    public GameObject pauseButton;
    public GameObject effect;
    public GameObject playerLoseEffect;
    public int points;
    /// <summary>
    /// Static, so it survives scene reloads and counts losses for the whole session.
    /// </summary>
    public static int loseCount = 0;
    
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    public Animator animator;
    public GameObject earnedPointsText;
    /// <summary>
    /// Keeps the loss counter from rising more than once in a run.
    /// </summary>
    private bool funcDone = false;
    public float angularSpeed;
    public float alpha;
    /// <summary>
    /// Alpha change per second of drift; StageManager flips its sign on each colour switch, and box
    /// contact rewrites it.
    /// </summary>
    public float colorCoefficient = 0.044f;


    private void Start() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    private void LoseCountIncrease() {
        funcDone = true;
        loseCount++;
    }

    private void Update() {
        rb.angularVelocity = -angularSpeed;

        // Keeps the player within 8.5 units horizontally and 4 units vertically of the camera.
        rb.position = new Vector2(Mathf.Clamp(rb.position.x, camera.transform.position.x - 8.5f, camera.transform.position.x + 8.5f),
            Mathf.Clamp(rb.position.y, camera.transform.position.y - 4, camera.transform.position.y + 4));

        // A loss happens when alpha reaches 1 or falls to -0.01 or below.
        if (alpha <= -0.01f || alpha >= 1) {
            GameObject.Find("DefeatSound").GetComponent<AudioSource>().Play();
            if (funcDone == false) LoseCountIncrease();
            earnedPointsText.SetActive(true);
            // Even loss counts fire AdTrigger and odd ones LoseTrigger; e.g. loss 1 gives
            // LoseTrigger and loss 2 AdTrigger.
            if (loseCount % 2 == 0) {
                animator.SetTrigger("AdTrigger");
            } else animator.SetTrigger("LoseTrigger");
            GameObject PlayerEffectObject = Instantiate(playerLoseEffect, transform.position, playerLoseEffect.transform.rotation);
            var Main = PlayerEffectObject.GetComponent<ParticleSystem>().main;
            // The effect takes the player's final shade.
            Main.startColor = new Color(alpha, alpha, alpha, 255);
            // SaveYourPoints keeps the score only if it beats the stored best.
            stageManager.SaveYourPoints();
            // Deactivating stops Update, so this block runs on only one frame.
            gameObject.SetActive(false);
            pauseButton.SetActive(false);
        }
    }

    private void FixedUpdate() {
        // The drift pauses while the stage colour switch is running.
        if (stageManager.onCoroutine == false)
            alpha += Time.deltaTime * colorCoefficient;
        sr.color = new Vector4(alpha, alpha, alpha, 255);
    }

    private void OnTriggerStay2D(Collider2D other) {
        if (other.tag == "Box") {
            // While inside a Box, alpha moves at 0.05 per second against the stage direction; e.g.
            // flag 1 gives -0.05, where the normal drift is +0.044.
            colorCoefficient = (-0.05f) * stageManager.stageColorFlag;
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Box") {
            // Leaving restores the normal drift of 0.044 with the stage's sign.
            colorCoefficient = 0.044f * stageManager.stageColorFlag;
        }
    }

    private void OnCollisionEnter2D(Collision2D other) {
        var ball = other.gameObject.GetComponent<BallManager>();
        if (ball) {
            // A ball whose shade is the first entry lowers alpha by 0.175; any other shade raises
            // it by 0.175. Both give 10 points.
            if (ball.startAlpha == ball.alphasArray[0]) {
                
                GetComponent<AudioClipPlayer>().AudioClipPlay();
                alpha -= 0.175f;
                points += 10;
                stageManager.EarnPoints();
                GameObject effectObject = Instantiate(effect, ball.transform.position, Quaternion.identity);
                var Main = effectObject.GetComponent<ParticleSystem>().main;
                // Black particles with opacity taken from the second entry plus 0.25, so
                // alphasArray needs at least two entries.
                Main.startColor = new Color(0.0f, 0.0f, 0.0f, ball.alphasArray[1] + 0.25f);
                // The effect is removed after 0.28 s.
                Destroy(effectObject, 0.28f);
            } else
            {
                GetComponent<AudioClipPlayer>().AudioClipPlay();
                alpha += 0.175f;
                points += 10;
                stageManager.EarnPoints();
                GameObject effectObject = Instantiate(effect, ball.transform.position, ball.transform.rotation);
                var Main = effectObject.GetComponent<ParticleSystem>().main;
                Main.startColor = new Color(0.0f, 0.0f, 0.0f, ball.alphasArray[0]);
                Destroy(effectObject, 0.28f);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // A black sphere gives 20 points; when stageColorFlag is 1 it starts the colour switch,
        // otherwise it lowers alpha by 0.1 and gives 20 more, 40 in total.
        if (other.tag == "BlackSphere") {
            GameObject.Find("SwitchColorSound").GetComponent<AudioSource>().Play();
            points += 20;
            if (stageManager.stageColorFlag == 1) {
                stageManager.onCoroutine = true;
                stageManager.EarnPoints();
            } else {
                alpha -= 0.1f;
                points += 20;
                stageManager.EarnPoints();
            }
            // Destroys the sphere's parent, removing the whole sphere group.
            Destroy(other.transform.parent.gameObject);
        }
        // A white sphere mirrors this: it starts the switch when stageColorFlag is -1, otherwise
        // it raises alpha by 0.1 and gives 40 points in total.
        if (other.tag == "WhiteSphere") {
            GameObject.Find("SwitchColorSound").GetComponent<AudioSource>().Play();
            points += 20;
            
            if (stageManager.stageColorFlag == -1) {
                stageManager.onCoroutine = true;
                stageManager.EarnPoints();
            } else {
                alpha += 0.1f;
                points += 20;
                stageManager.EarnPoints();
            }
            Destroy(other.transform.parent.gameObject);
        }
        // Coins give 2 points.
        if (other.tag == "Coin") {
            points += 2;
            stageManager.EarnPoints();
            Destroy(other.gameObject);
        }
    }
}
