/*
 * Exercises the game scene end to end: each test resets the engine and menu through
 * MenuTests.Menu, turns sounds on and loads scene 1. It then drives simulated time with Engine.Run
 * and Engine.Frame, touches and clicks through Host, and checks positions, shade, points, UI text
 * and printed log lines. Helpers clone a generator's prefab beside the player, reach private
 * fields by reflection and count log lines by their ending. Time, scene and static state carry
 * over from step to step within a test, so the order of steps inside each test matters.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuTests;

public class GameTests {
    static PlayerManager Player => Host.player;
    static Transform Camera => UnityEngine.Camera.main.transform;
    /// <summary>
    /// The red channel of the camera's background stands for the stage's brightness: about 0.5
    /// halfway through a switch, at most 0 once dark, at least 1 once light.
    /// </summary>
    static float Background => UnityEngine.Camera.main.backgroundColor.r;

    static void Game() {
        // Sounds is set to "on" before the scene loads, because the tests below look for printed
        // "sound plays" lines.
        Menu();
        PlayerPrefs.SetString("Sounds", "on");
        Load(1);
    }

    /// <summary>A clone of a generator's prefab, put beside the player.</summary>
    static GameObject Put(string prefab, float dx = 0, float dy = 0) {
        // Looks up the object named prefab + "Generator", for example "BoxGenerator", and clones
        // the object its ObjectsGenerator spawns, placed at the player's position plus the offset.
        var original = GameObject.Find(prefab + "Generator").GetComponent<ObjectsGenerator>().spawnedObject;
        return Object.Instantiate(original, Player.transform.position + new Vector3(dx, dy, 0), Quaternion.identity);
    }

    /// <summary>
    /// Finds only instance non-public fields declared on the runtime type itself. An unknown name
    /// gives null, and the GetValue or SetValue call on it then throws.
    /// </summary>
    static FieldInfo Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Matches by suffix, so any log line that ends with the text counts, whatever precedes it.
    /// </summary>
    static int Count(string text) => Engine.log.Count(line => line.EndsWith(text));

    [Fact]
    public void WorldScrollsEndlesslyAndTheBoundaryRemovesWhatEntersIt() {
        Game();
        var x = Camera.position.x;
        var box = Put("Box");
        box.transform.position = GameObject.Find("Boundary").transform.position;
        Engine.Run(2);
        // The camera moves about 12 units in 2 seconds, roughly 6 units per second. The box set on
        // the boundary's position must be gone by then.
        Assert.InRange(Camera.position.x - x, 11.8f, 12.2f);
        Assert.False(box);
        var floors = GameObject.FindGameObjectsWithTag("Floor");
        Assert.Equal(2, floors.Length);
        Assert.All(floors, floor => Assert.InRange(floor.transform.position.x - Camera.position.x, -8, 8));
        // The background's texture offset is expected to be time × 0.1 wrapped into [0, 1). For
        // example, at 12.3 seconds it is 0.23.
        Assert.Equal(Mathf.Repeat(Time.time * 0.1f, 1), Find<BackgroundScroller>("Background").material.mainTextureOffset.x, 4);
    }

    [Fact]
    public void ShadeDriftsTheIndicatorFollowsAndThePlayerStaysByTheCamera() {
        Game();
        var alpha = Player.alpha;
        Engine.Run(5);
        // Shade drifts 0.044 per second, so 5 seconds give about 0.22. The 4.9 to 5.1 second range
        // absorbs frame rounding.
        Assert.InRange(Player.alpha - alpha, 0.044f * 4.9f, 0.044f * 5.1f);
        // The indicator's x maps shade 0..1 onto -160..160. For example, shade 0.5 gives 0.
        Assert.Equal(Player.alpha * 320 - 160, Host.Named("AlphaIndicator").transform.localPosition.x, 2);
        Assert.Equal(-8.5f, Player.transform.position.x - Camera.position.x, 3);
    }

    [Fact]
    public void TouchesSpinThePlayerAndAJumpWorksOnlyOnTheGround() {
        Game();
        var body = Player.GetComponent<Rigidbody2D>();
        Host.Touch("right", 0.5f);
        Engine.Run(0.3);
        Assert.Equal(1100, Player.angularSpeed);
        Assert.True(body.velocity.x > 6);
        Engine.Run(0.5);
        // A spin of 1100 from half a second of right touch decays to 451.95 after 0.5 more
        // seconds. The left touch then brings it down to 50.
        Assert.Equal(451.95f, Player.angularSpeed);
        Host.Touch("left", 0.5f);
        Engine.Run(0.3);
        Assert.Equal(50, Player.angularSpeed);
        Engine.Run(0.5);
        Host.Touch("jump", 0);
        Engine.Frame();
        Assert.Equal(18, body.velocity.y, 3);
        // The expected x speed is the stub's rolling speed for a body one unit high spinning at
        // 451.95 degrees per second, plus 2.
        Assert.Equal(451.95f * Mathf.Deg2Rad / 2 + 2, body.velocity.x, 3);
        Engine.Run(0.05);
        Host.Touch("jump", 0);
        Engine.Frame();
        // After 0.05 seconds in the air, a second jump must not restore the fresh 18: the rise has
        // already slowed, so the speed lies below 17.5.
        Assert.InRange(body.velocity.y, 10, 17.5f);
    }

    [Fact]
    public void GeneratorsSpawnAheadOnTheirRowsWithShrinkingGaps() {
        Game();
        var balls = Find<ObjectsGenerator>("BallGenerator");
        Engine.Run(1.95);
        var ball = GameObject.Find("Ball(Clone)").transform.position;
        Assert.InRange(ball.x - Camera.position.x, 16.2f, 16.5f);
        // The ball must be on one of the generator's rows or at most 0.05 below it.
        Assert.Contains(balls.yPositions, y => ball.y <= y && ball.y > y - 0.05f);
        Engine.Run(2);
        var coins = GameObject.FindGameObjectsWithTag("Coin").Select(coin => coin.transform.position.y).ToArray();
        Assert.InRange(coins.Length, 2, 5);
        Assert.All(coins, y => Assert.InRange(y, -3, -1));
        Engine.Run(6.5);
        // difficultValue is 0.5 about 10.5 seconds after the first run starts and has reached 2
        // some 50 seconds later.
        Assert.Equal(0.5f, balls.difficultValue);
        Engine.Run(50);
        Assert.Equal(2, balls.difficultValue);
    }

    [Fact]
    public void ObstaclesHardenWithTimeSinceLoadUpToTheirCaps() {
        Game();
        void Check(float box, float ramp, float spin, int kinds) {
            // The clones are placed 20 units above the player, so they touch nothing during the
            // 0.05 second run in which they set their own scale and speed.
            var objects = new[] { "Box", "Ramp", "BlackSphere", "Ball" }.Select(name => Put(name, 0, 20)).ToArray();
            Engine.Run(0.05);
            Assert.Equal(box, objects[0].transform.localScale.x, 4);
            Assert.Equal(ramp, objects[1].transform.localScale.x, 4);
            Assert.Equal(spin, objects[2].transform.GetChild(0).GetComponent<SpheresManager>().rotateSpeed);
            var ball = objects[3].GetComponent<BallManager>();
            Assert.Equal(kinds, Field(ball, "movementIndexLimit").GetValue(ball));
        }
        // The checks fall roughly 0, 25, 45, 75 and 115 seconds after the game scene loads, and
        // they expect box scale, ramp scale, sphere spin and ball kinds to step toward their caps.
        Check(1.1f, 2, 90, 1);
        Engine.Run(25);
        Check(0.9f, 2, 90, 3);
        Engine.Run(20);
        Check(0.7f, 2, 110, 3);
        Engine.Run(30);
        Check(0.7f, 1.8f, 170, 3);
        Engine.Run(40);
        Check(0.7f, 1.4f, 170, 3);
    }

    /// <summary>A ball of the given shade index, started away from the player, then put against it.</summary>
    static float HitBall(int shade) {
        var ball = Put("Ball", 0, 20).GetComponent<BallManager>();
        Engine.Run(0.05);
        // The shade is set after the ball's first frames have run. The ball is then moved 0.9
        // units to the right of the player.
        ball.startAlpha = ball.alphasArray[shade];
        ball.transform.position = Player.transform.position + new Vector3(0.9f, 0, 0);
        var alpha = Player.alpha;
        while (ball) Engine.Frame();
        return Player.alpha - alpha;
    }

    [Fact]
    public void BallsShadeThePlayerScoreAndHop() {
        Game();
        // Shade index 0 lowers the player's shade by about 0.175 and scores 10 points. Index 1,
        // later, raises it by the same amount.
        Assert.InRange(HitBall(0), -0.18f, -0.17f);
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal(10, Player.points);
        Assert.True(Printed("HitSound: sound plays"));
        Assert.True(GameObject.Find("HitEffect(Clone)"));
        Engine.Run(0.3);
        Assert.False(GameObject.Find("HitEffect(Clone)"));
        Assert.InRange(HitBall(1), 0.17f, 0.18f);
        Assert.Equal("Points: 20", Find<Text>("PointsText").text);
        var hopper = Put("Ball", 5, 1).GetComponent<BallManager>();
        Engine.Run(0.05);
        // Setting the private movementIndex to 1 gives the ball the kind that hops up above the
        // player and moves right.
        Field(hopper, "movementIndex").SetValue(hopper, 1);
        Engine.Run(0.8);
        Assert.True(hopper.transform.position.y > Player.transform.position.y + 0.3f);
        Assert.True(hopper.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void InsideABoxTheDriftReverses() {
        Game();
        var box = Put("Box");
        Engine.Run(0.1);
        // Inside a box the drift rate is -0.05. Once the box is moved 20 units away, the drift
        // goes back to +0.044.
        Assert.Equal(-0.05f, Player.colorCoefficient);
        box.transform.position += new Vector3(0, 20, 0);
        Engine.Run(0.1);
        Assert.Equal(0.044f, Player.colorCoefficient);
    }

    [Fact]
    public void SpheresSwitchTheStageOrShiftTheShade() {
        Game();
        var stage = Player.stageManager;
        var alpha = Player.alpha;
        Put("WhiteSphere");
        Engine.Run(0.05);
        // In the light stage the white sphere shifts the shade up by about 0.1 and scores 40
        // points. The black sphere scores 20 (40 to 60) and starts a switch.
        Assert.InRange(Player.alpha - alpha, 0.1f, 0.11f);
        Assert.Equal(40, Player.points);
        var box = Put("Box", 0, 20).GetComponent<SpriteRenderer>();
        Put("BlackSphere");
        Engine.Run(0.05);
        Assert.Equal("Points: 60", Find<Text>("PointsText").text);
        // Two lines are counted, one for each sphere taken so far.
        Assert.Equal(2, Count("SwitchColorSound: sound plays"));
        Engine.Run(0.5);
        Assert.InRange(Background, 0.4f, 0.6f);
        Engine.Run(0.7);
        // 1.2 seconds after the switch the stage is dark (flag -1), and the drift runs downward at
        // -0.044.
        Assert.Equal(-1, stage.stageColorFlag);
        Assert.Equal(-0.044f, Player.colorCoefficient);
        Assert.True(Background <= 0);
        Engine.Run(0.6);
        // In the dark stage the box, placed earlier, has turned white.
        Assert.True(box.color.r > 0.99f);
        alpha = Player.alpha;
        Put("BlackSphere");
        Engine.Run(0.05);
        Assert.InRange(alpha - Player.alpha, 0.1f, 0.11f);
        // In the dark stage the black sphere now shifts the shade down and scores 40 points, from
        // 60 to 100.
        Assert.Equal(100, Player.points);
        Put("WhiteSphere");
        Engine.Run(1.2);
        Assert.Equal(1, stage.stageColorFlag);
        Assert.True(Background >= 1);
    }

    [Fact]
    public void CoinsScoreTwoAndAreRemoved() {
        Game();
        var coin = Put("Coin");
        Engine.Run(0.05);
        Assert.Equal(2, Player.points);
        Assert.False(coin);
        Assert.True(Printed("PickupSound: sound plays"));
    }

    [Fact]
    public void LevelsComeEveryDifficultUpTimeAndEndWithTheCompleteText() {
        Game();
        Engine.Run(10);
        Assert.Equal("Level 2", Find<Text>("LevelText").text);
        Assert.Equal(1, Count("LevelUpSound: sound plays"));
        // Forcing the private level counter to 15 puts the run near its last levels. Twenty
        // seconds later, two more level-ups have given "Level 17".
        Field(Player.stageManager, "currentLevel").SetValue(Player.stageManager, 15);
        Engine.Run(20);
        Assert.Equal("Level 17", Find<Text>("LevelText").text);
        Assert.Equal(2, Count("LevelText: animation \"LevelText\""));
        Engine.Run(5.5);
        Assert.Equal(2, Count("CompleteText: animation \"CompleteText\""));
        Assert.Equal("Rate this game :)", Find<Text>("CompleteText").text);
    }

    /// <summary>
    /// A shade of 1 or -0.02 is used to end the run. The 0.1 second run gives the loss time to be
    /// handled.
    /// </summary>
    static void Lose(float alpha) {
        Player.alpha = alpha;
        Engine.Run(0.1);
    }

    [Fact]
    public void LosingCountsOnceShowsTheLossAndAdsComeOnEvenLosses() {
        Game();
        Player.points = 30;
        Player.stageManager.EarnPoints();
        Lose(1);
        Assert.Equal(1, PlayerManager.loseCount);
        Assert.True(Printed("DefeatSound: sound plays"));
        Assert.True(Printed("GameOver: animation \"LoseTrigger\""));
        // The first loss shows no ad. The second, with loseCount at 2, shows the "AdTrigger"
        // animation and the "video" ad.
        Assert.False(Printed("shown (stand-in: no ad service)"));
        Assert.True(GameObject.Find("LoseEffect(Clone)"));
        Assert.Equal(30, PlayerPrefs.GetInt("Points"));
        Assert.Equal("Earned Points: 30", Find<Text>("EarnedPointsText").text);
        Assert.False(Player.gameObject.activeSelf);
        Assert.False(Host.Named("PauseButton").activeSelf);
        Host.Click("RestartButton");
        Engine.Run(0.1);
        Lose(-0.02f);
        Assert.Equal(2, PlayerManager.loseCount);
        Assert.True(Printed("GameOver: animation \"AdTrigger\""));
        Assert.True(Printed("ad \"video\" shown (stand-in: no ad service)"));
        // The second loss scored 0 points, so the stored best of 30 stays.
        Assert.Equal(30, PlayerPrefs.GetInt("Points"));
    }

    [Fact]
    public void AfterALossRestartPlaysAfreshAndMenuShowsTheNewBest() {
        Game();
        Player.points = 12;
        Lose(1);
        // Time is stopped before the restart, so the test can check that the restart sets
        // timeScale back to 1.
        Time.timeScale = 0;
        Host.Click("RestartButton");
        Engine.Run(0.1);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Equal(0, Player.points);
        Lose(1);
        Host.Click("MenuButton");
        Engine.Run(0.1);
        // The menu shows the best of the two runs, 12, rather than the second run's 0.
        Assert.Equal("12", Find<Text>("ValueOfPointsText").text);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt() {
        Game();
        Host.Click("PauseButton");
        float x = Camera.position.x, alpha = Player.alpha;
        Engine.Run(12);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(x, Camera.position.x);
        Assert.Equal(alpha, Player.alpha);
        // While paused, 12 seconds pass without the level-up that would otherwise print "Level 2"
        // at about 10 seconds.
        Assert.False(Printed("Level 2\""));
        Host.Click("ResumeButton");
        Engine.Run(1);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Camera.position.x > x);
    }
}
