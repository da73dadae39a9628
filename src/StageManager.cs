/*
 * Runs the stage: it raises the level every difficultUpTime seconds, moves the camera background
 * between white and black, and shows and saves the score. PlayerManager sets onCoroutine to start
 * a colour switch; while it stays true, Update starts StageColorChange each frame, and each call
 * moves the background one frame's step. When the background reaches 0 or 1, it flips
 * stageColorFlag, which obstacles follow, reverses the player's drift and the step direction, and
 * clears onCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageManager : MonoBehaviour {
    public PlayerManager playerManager;

    private Camera cameraComponent;

    public Text pointsText;
    public Text levelText;
    public Text completeText;

    public float difficultUpTime;

    private int currentLevel;

    public bool onCoroutine;
    private float cameraBackgroundAlpha = 1;
    private float colorChangeCoefficient = 0.5f;
    public int stageColorFlag = 1;

    private void Awake() {
        // Restores normal time in case a pause left the time scale at another value.
        Time.timeScale = 1;
        cameraComponent = GetComponent<Camera>();
        StartCoroutine("StageLevelTextChange");
        // Fills the points text at load.
        EarnPoints();
    }

    private void Update() {
        cameraComponent.backgroundColor = new Vector4(cameraBackgroundAlpha, cameraBackgroundAlpha, cameraBackgroundAlpha, 255);

        if (onCoroutine == true) {
            StartCoroutine("StageColorChange");
        }
    }

    private IEnumerator StageLevelTextChange() {
        while (true) {
            currentLevel++;
            levelText.text = "Level " + currentLevel;
            // At level 17 the completion text animates and then changes; the level keeps counting
            // afterwards.
            if (currentLevel == 17) {
                completeText.GetComponent<Animator>().SetTrigger("CompleteText");
                yield return new WaitForSeconds(4);
                completeText.GetComponent<Animator>().SetTrigger("CompleteText");
                yield return new WaitForSeconds(1);
                completeText.text = "Rate this game :)";
                yield return null;
            }
            // Levels 2 to 16 play the level-up animation and sound; level 1 does not.
            if (currentLevel > 1 && currentLevel <= 16) {
                levelText.GetComponent<Animator>().SetTrigger("LevelText");
                GetComponent<AudioClipPlayer>().AudioClipPlay();
            }
            yield return new WaitForSeconds(difficultUpTime);
        }
    }

    private IEnumerator StageColorChange() {
        // Starting at 1 with coefficient 0.5, the background falls by 1 per second toward black;
        // after the flip it rises at the same rate.
        cameraBackgroundAlpha -= Time.deltaTime * colorChangeCoefficient * 2;
        // The value can pass slightly beyond 0 or 1 before this test fires.
        if (cameraBackgroundAlpha <= 0 || cameraBackgroundAlpha >= 1) {
            stageColorFlag = -stageColorFlag;
            playerManager.colorCoefficient = -playerManager.colorCoefficient;
            colorChangeCoefficient = -colorChangeCoefficient;
            onCoroutine = false;
        }
        yield return null;
    }

    public void EarnPoints() {
        pointsText.text = "Points: " + playerManager.points;
    }

    public void SaveYourPoints() {
        // A missing key reads as 0, so any positive score is saved the first time.
        if (PlayerPrefs.GetInt("Points") < playerManager.points) {
            PlayerPrefs.SetInt("Points", playerManager.points);
        } 
    }
}
