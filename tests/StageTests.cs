using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StageTests {
    [Fact]
    public void LevelTwoComesAfterDifficultUpTimeWhileTheShadeDrifts() {
        Engine.Reset();
        PlayerManager player = null;
        SceneManager.scenes[9] = () => {
            new GameObject("LevelUpSound").AddComponent<AudioSource>();
            var camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            var stage = camera.AddComponent<StageManager>();
            stage.difficultUpTime = 10;
            var clip = camera.AddComponent<AudioClipPlayer>();
            clip.audioOnjectName = "LevelUpSound";
            clip.audioObject = new AudioSource[1];
            var playerObject = new GameObject("Player");
            playerObject.AddComponent<Rigidbody2D>();
            playerObject.AddComponent<SpriteRenderer>();
            player = playerObject.AddComponent<PlayerManager>();
            player.alpha = 0.5f;
            player.camera = camera;
            player.stageManager = stage;
            stage.playerManager = player;
            stage.pointsText = new GameObject("PointsText").AddComponent<Text>();
            stage.levelText = new GameObject("LevelText").AddComponent<Text>();
            stage.levelText.gameObject.AddComponent<Animator>();
            stage.completeText = new GameObject("CompleteText").AddComponent<Text>();
        };
        SceneManager.LoadScene(9);
        Engine.Run(10.5);

        Assert.Equal("Level 2", player.stageManager.levelText.text);
        Assert.InRange(player.alpha, 0.5f + 0.044f * 10.3f, 0.5f + 0.044f * 10.6f);
    }
}
