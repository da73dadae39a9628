/*
 * Holds UI button actions for loading scenes, pausing, opening a web page and quitting, and fills
 * score texts at start, chosen by object name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UserInterface : MonoBehaviour {
    Text uiText;

    private void Start() {
        uiText = GetComponent<Text>();
        PlayerPrefs.SetString("Sound", "On");
        switch (gameObject.name) {
            case "EarnedPointsText":
                // Copies the current points text, e.g. "Points: 30" becomes "Earned Points: 30".
                uiText.text = "Earned " + GameObject.Find("PointsText").GetComponent<Text>().text;
                break;
            case "ValueOfPointsText":
                // Shows the saved best score, 0 if none.
                uiText.text = "" + PlayerPrefs.GetInt("Points");
                break;
        }
    }

    public void LoadScene(int index) {
        SceneManager.LoadScene(index);
    }
    public void StopScene(float value) {
        // 0 pauses and 1 resumes.
        Time.timeScale = value;
    }

    public void VolumeSet() {

    }

    public void LoadAppHomePage() {
        // Opens the app's store page in the system browser.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.CyneNia&hl=ru");
    }
    
    public void Exit() {
        Application.Quit();
    }
}
