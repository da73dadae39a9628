/*
 * When the attached animator state is entered, initializes Unity Ads with the configured game ID
 * and shows the video placement.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdShower : StateMachineBehaviour {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Advertisement.Initialize("YOUR_GAME_ID");
        Advertisement.Show("video");
    }
}
