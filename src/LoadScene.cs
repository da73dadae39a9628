/*
 * Loads the build scene with index sceneIndex as soon as the attached animator state is entered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : StateMachineBehaviour {
    public int sceneIndex;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        LoadingScene(sceneIndex);
    }

    private void LoadingScene(int index) {
        SceneManager.LoadScene(index);
    }
}
