/*
 * Checks the endless world and traffic around the player's car. Road and scenery keep being laid
 * ahead and dropped behind, and traffic spawns on both sides and overtakes. A crash ends the run
 * once and saves its results, and a revive carries the score and coins into the next run. Place
 * sets up a traffic car the way the spawner would, so each case can put cars exactly where it
 * needs them. Time moves only through Run's wait commands, and state is read through GameTest's
 * lookups.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ContactTests : GameTest
{
    /// <summary>
    /// Looked up on every use because a scene reload replaces the Player object.
    /// </summary>
    static Transform Player => Obj("Player").transform;

    /// <summary>Sets a traffic car going at a place relative to the player, as SpawnCarScript would.</summary>
    static CarAI Place(GameObject car, float x, float dz, float speed, bool passer)
    {
        CarAI ai = car.GetComponent<CarAI>();
        // A negative x marks the opposing side. The same test turns the car 180 degrees and gives
        // it a velocity in -z, so speed is passed as a positive value. For example, Place(car, -6,
        // 313, 22.5f, false) puts the car at x -6, 313 ahead of the player, moving at -22.5 in z.
        ai.OnOpposingSide(x < 0);
        ai.SetPasser(passer);
        ai.SetLanePos(x);
        car.transform.rotation = Quaternion.Euler(new Vector3(0, x < 0 ? 180 : 0, 0));
        car.transform.position = new Vector3(x, 0, Player.position.z + dz);
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, x < 0 ? -speed : speed);
        return ai;
    }

    [Fact]
    public void RoadAndSceneryNeverRunOut()
    {
        Play();
        // A steer helper value of 0 keeps the player at x 0 for two minutes of driving, long
        // enough for many road pieces to be laid and removed.
        Run("slide SteerHelperSlider 0", "wait 120");
        float z = Player.position.z;
        GameObject[] roads = GameObject.FindGameObjectsWithTag("Road");
        // Clamp returns z unchanged only when z lies within 25 of a piece's position, so this
        // asserts that a road piece is under the player.
        Assert.Contains(roads, r => Mathf.Clamp(z, r.transform.position.z - 25, r.transform.position.z + 25) == z);
        // Also required: a piece more than 75 ahead, and no piece whose +25 end lies more than 60
        // behind the player.
        Assert.Contains(roads, r => r.transform.position.z > z + 75);
        Assert.DoesNotContain(roads, r => r.transform.position.z + 25 < z - 60);

        float[] scenery = GameObject.FindGameObjectsWithTag("Graphic").Select(g => g.transform.position.z).OrderBy(g => g).ToArray();
        Assert.True(scenery[0] > z - 60);
        // Skip(1) shifts the index by one, so scenery[i] is the previous value and each gap is
        // measured between neighbours in the sorted order.
        Assert.All(scenery.Skip(1).Select((s, i) => s - scenery[i]), gap => Assert.InRange(gap, 25, 52));
        Assert.All(GameObject.FindGameObjectsWithTag("Graphic").SelectMany(g => g.GetComponentsInChildren<TextMesh>()), t => Assert.Contains(t.text, new[] { "Lisbon", "Porto", "Faro" }));
    }

    [Fact]
    public void TrafficComesOnBothSidesPassesAndStopsOnlyAfterTheGameOver()
    {
        Run("click PlayButton", "wait 1");
        GameObject[] first = Traffic().OrderByDescending(c => c.transform.position.z).ToArray();
        // With the fixed seed, the first wave is seven cars. The farthest is at z 600, gaps
        // between them are 81 to 101.25, and every car is at |x| 6.
        Assert.Equal(7, first.Length);
        Assert.Equal(600, first[0].transform.position.z);
        Assert.All(first.Skip(1).Select((c, i) => first[i].transform.position.z - c.transform.position.z), gap => Assert.InRange(gap, 81, 101.25f));
        Assert.All(first, c => Assert.Equal(6, System.Math.Abs(c.transform.position.x)));

        // 3.6 seconds covers the countdown traced in RunTests: 0.6 to show 3, then one second each
        // for 2, 1 and the start.
        Run("click StartButton", "wait 3.6", "slide SteerHelperSlider 0", "wait 20");
        // Cars that were not in the first wave appear on both sides of the road.
        Assert.Contains(Traffic(), c => !first.Contains(c) && c.transform.position.x < 0);
        Assert.Contains(Traffic(), c => !first.Contains(c) && c.transform.position.x > 0);
        foreach (GameObject car in Traffic().Where(c => c.transform.position.x < 0))
        {
            // Each car at negative x must face -z (forward z below -0.99) and be moving in -z.
            Assert.True((car.transform.rotation * Vector3.forward).z < -0.99f);
            Assert.True(car.GetComponent<Rigidbody>().velocity.z < 0);
        }

        SpawnCarScript spawner = Get<SpawnCarScript>("SpawnCar");
        GameObject[] cars = Traffic();
        // All cars but two are deactivated, so only cars[0] and cars[1] can interact.
        foreach (GameObject car in cars.Skip(2)) spawner.DeactivateCar(car);
        // On the opposing side, a passer that already leads a plain car in its own lane goes back to it.
        Place(cars[0], -6, 313, 22.5f, false);
        Place(cars[1], -2.5f, 300, 22.5f, true);
        Run("wait 1");
        // After one second, x below -4 shows the car has moved most of the way from -2.5 toward
        // -6.
        Assert.True(cars[1].transform.position.x < -4);
        // On the player's side, a passer 20 behind a plain car in the x 6 lane must move out to
        // between 2.4 and 4 within one second.
        Place(cars[0], 6, 300, 22.5f, false);
        Place(cars[1], 6, 280, 22.5f, true);
        Run("wait 1");
        Assert.InRange(cars[1].transform.position.x, 2.4f, 4);
        Run("wait 4");
        // Four seconds later, the passer's speed has settled between 27.5 and 27.53, above the
        // 22.5 both cars were given.
        Assert.InRange(cars[1].GetComponent<Rigidbody>().velocity.magnitude, 27.5f, 27.53f);
        Run("wait 6");
        // After six more seconds, the passer is more than 10 ahead of the car it passed and back
        // at x 6 to one decimal.
        Assert.True(cars[1].transform.position.z > cars[0].transform.position.z + 10);
        Assert.Equal(6, cars[1].transform.position.x, 1);

        // Two plain cars placed on the same spot before game over both keep their max speed of
        // 22.5.
        Place(cars[0], 6, 300, 22.5f, false);
        Place(cars[1], 6, 300, 22.5f, false);
        Run("wait 0.1");
        Assert.Equal(22.5f, cars[0].GetComponent<CarController>().GetMaxSpeed());
        Assert.Equal(22.5f, cars[1].GetComponent<CarController>().GetMaxSpeed());
        // After GameOver, cars[1] is set 50 back and then moved onto cars[0]. Both cars then have
        // max speed 0, their constraints are cleared and cars[0]'s wheels have no motor torque.
        Get<GameController>("GameController").GameOver();
        Place(cars[1], 6, 250, 22.5f, false);
        Run("wait 0.1");
        cars[1].transform.position = cars[0].transform.position;
        Run("wait 0.1");
        Assert.All(cars.Take(2), c => Assert.Equal(0, c.GetComponent<CarController>().GetMaxSpeed()));
        Assert.All(cars.Take(2), c => Assert.Equal(RigidbodyConstraints.None, c.GetComponent<Rigidbody>().constraints));
        Assert.All(cars[0].GetComponentsInChildren<WheelCollider>(), w => Assert.Equal(0, w.motorTorque));
    }

    [Fact]
    public void HittingTrafficEndsTheRunOnceAndSavesTheResult()
    {
        // Saved values are written and then loaded by Restart: 25 coins and a steer-helper high
        // score of 10.
        PlayerPrefs.SetFloat("Coins", 25);
        PlayerPrefs.SetFloat("HighScoreWithSteer", 10);
        Restart();
        Play();
        Run("wait 1");
        // The coin is 3 ahead and a stopped car is 10 ahead in the player's 2.5 lane, so the coin
        // is taken before the crash.
        Get<CoinManager>("CoinManager").SpawnCoin(Player.position + new Vector3(0, 0, 3));
        Place(Traffic()[0], 2.5f, 10, 0, false);
        // Run returns the screen text after its last command, which shows the game-over panel's
        // FlyDown animation.
        string screen = Run("wait 0.5");
        string score = Text("GameOverScoreText");
        Assert.Contains("GameOverPanel: [FlyDown]", screen);
        // The run's score beats the saved 10, so both the high score text and HighScoreWithSteer
        // take the new score.
        Assert.Equal(score, Text("HighScoreText"));
        Assert.True(Active("HighScorePanel"));
        Assert.Equal(float.Parse(score), PlayerPrefs.GetFloat("HighScoreWithSteer"));
        // Saved coins go from 25 to 26 with the one coin taken, and TotalCoinsWithSteer goes from
        // 0 to 1.
        Assert.Equal(26, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(1, PlayerPrefs.GetFloat("TotalCoinsWithSteer"));
        Assert.Equal("1", Text("GameOverCoinsText"));
        Assert.True(Get<UnityEngine.UI.Button>("ReviveButton").interactable);
        Assert.Equal(0.75f, Time.timeScale);
        Assert.True(Playing("Car Hit"));
        Assert.Equal(0, Get<CarController>("Player").GetMaxSpeed());
        Assert.False(Active("PauseButton") || Active("ScoreText") || Active("CoinText"));
        Assert.Equal("Using steer helper", Text("SteerModeHeader"));
        Assert.False(Active("SteerModeCross"));
        Assert.Equal("achievement0", Get<UnityEngine.UI.Image>("AchievementImage").sprite.name);
        Transform camera = Obj("MainCamera").transform, target = Obj("CameraTarget").transform;
        // followed is the distance from the normal follow spot (5 up and 10 behind the player) to
        // CameraTarget. 0.2 seconds later the camera is nearer than that and has turned.
        float followed = Vector3.Distance(new Vector3(0, 5, Player.position.z - 10), target.position);
        Run("wait 0.2");
        Assert.True(Vector3.Distance(camera.position, target.position) < followed);
        Assert.NotEqual(Quaternion.identity, camera.rotation);

        // PauseGame called after game over does not open the pause panel.
        Get<GameController>("GameController").PauseGame();
        Assert.False(Active("PausePanel"));
        // A second crash after game over changes neither the saved coins nor the score, so the run
        // ends only once.
        Obj("Obstacle").transform.position = Player.position + new Vector3(0, 0, 5);
        Run("wait 0.5");
        Assert.Equal(26, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(score, Text("GameOverScoreText"));

        AchievementImage achievement = Get<AchievementImage>("AchievementImage");
        // Each limit belongs to the image below it. For example, 250 shows achievement0 and 251
        // shows achievement1, while 50000 shows achievement8 and 50001 shows achievement9.
        float[] limits = { 250, 1000, 2500, 4000, 7500, 10000, 17500, 30000, 50000 };
        for (int i = 0; i < limits.Length; i++)
        {
            achievement.SetImage(limits[i]);
            Assert.Equal("achievement" + i, Get<UnityEngine.UI.Image>("AchievementImage").sprite.name);
            achievement.SetImage(limits[i] + 1);
            Assert.Equal("achievement" + (i + 1), Get<UnityEngine.UI.Image>("AchievementImage").sprite.name);
        }

        // The revive test below goes from 41 to 16 coins, a cost of 25, so 24.5 coins falls just
        // short and ReviveButton is not interactable.
        PlayerPrefs.SetFloat("Coins", 24.5f);
        Run("click GameOverRestartButton", "wait 1", "click StartButton", "wait 3.6");
        Obj("Obstacle").transform.position = Player.position + new Vector3(0, 0, 5);
        Run("wait 0.5");
        Assert.True(Active("GameOverPanel"));
        Assert.False(Active("HighScorePanel"));
        // The second run does not beat the first score, so no high score panel appears and the
        // saved value stays.
        Assert.Equal(float.Parse(score), PlayerPrefs.GetFloat("HighScoreWithSteer"));
        Assert.False(Get<UnityEngine.UI.Button>("ReviveButton").interactable);
    }

    [Fact]
    public void ReviveCarriesTheScoreAndCoinsOnOnce()
    {
        // 40 saved coins plus the coin spawned 3 ahead give 41, and the obstacle 10 ahead ends the
        // run.
        PlayerPrefs.SetFloat("Coins", 40);
        Restart();
        Play();
        Get<CoinManager>("CoinManager").SpawnCoin(Player.position + new Vector3(0, 0, 3));
        Obj("Obstacle").transform.position = Player.position + new Vector3(0, 0, 10);
        Run("wait 0.5");
        float first = float.Parse(Text("GameOverScoreText"));
        Assert.Equal(41, PlayerPrefs.GetFloat("Coins"));
        Run("click ReviveButton", "wait 1");
        // Reviving takes 25 coins (41 to 16) and starts a run that shows the carried score and
        // coin count.
        Assert.Equal(16, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(first.ToString(), Text("ScoreText"));
        Assert.Equal("1", Text("CoinText"));
        Run("click StartButton", "wait 4.5");
        // The new run's score is the carried score plus the rounded distance driven since the
        // revive.
        Assert.Equal((first + Mathf.Round(Player.position.z)).ToString(), Text("ScoreText"));
        Obj("Obstacle").transform.position = Player.position + new Vector3(0, 0, 5);
        Run("wait 0.5");
        // A second crash shows the panel for a run that has revived and keeps the carried coin
        // count of 1.
        Assert.True(Active("HasRevivedPanel"));
        Assert.False(Active("HasNotRevivedPanel"));
        Assert.True(float.Parse(Text("GameOverScoreText")) > first);
        Assert.Equal("1", Text("GameOverCoinsText"));
        Run("click GameOverRestartButton", "wait 1");
        // GameOverRestartButton starts over from zero score and zero coins.
        Assert.Equal("0", Text("ScoreText"));
        Assert.Equal("0", Text("CoinText"));
    }
}
