/*
 * Tests the gameplay scene. They cover loading the chosen car, the countdown, pause keys, restart
 * and menu, and scoring. They also check how the world shifts back every 100 units and how the
 * speed steps up with those shifts. Finally they cover the steer-helper slider, the free steering
 * slider and tilt input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void PlayLoadsTheChosenCarAndNoCarGoesBackToTheMenu()
    {
        // Play fades out, saves the selection, and one second later the Gameplay scene is loaded
        // with the car graphic as the player's last child.
        Assert.Contains("FadePanel: [FadeIn]", Run("click PlayButton"));
        Assert.Equal("car_standard", PlayerPrefs.GetString("lastSavedSelectedCar"));
        Assert.StartsWith("scene: Gameplay", Run("wait 1"));
        Transform player = Obj("Player").transform;
        Assert.Equal("car_standard(Clone)", player.GetChild(player.childCount - 1).gameObject.name);
        foreach (string wheel in new[] { "FrontLeft", "FrontRight", "RearLeft", "RearRight" })
            Assert.Equal("WheelShape" + wheel + "(Clone)", Obj("Wheel" + wheel).transform.GetChild(0).gameObject.name);

        // With no chosen car graphic, loading Gameplay returns to MainMenu within 0.1 seconds.
        CarSelector.carGraphicPrefab = null;
        SceneManager.LoadScene("Gameplay");
        Assert.StartsWith("scene: MainMenu", Run("wait 0.1"));
    }

    [Fact]
    public void CountdownPauseRestartAndMenu()
    {
        Run("click PlayButton", "wait 1");
        Assert.True(Active("SteerHelperSlider") && !Active("SteeringSlider"));
        Assert.Equal(0, Time.timeScale);
        foreach (string count in new[] { "3", "2", "1" })
        {
            // Start shows "3" after 0.6 seconds, and each further second shows the next number.
            // The clock stays stopped and the player stays at z 0, until one more second lets time
            // run.
            Run(count == "3" ? "click StartButton" : "wait 0.4", "wait 0.6");
            Assert.Equal(count, Text("CountdownText"));
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(0, Obj("Player").transform.position.z);
        }
        Run("wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("BeginPanel"));

        Assert.Contains("ResumeButton", Run("click PauseButton"));
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("ResumeButton", Run("click ResumeButton"));
        Assert.Equal(1, Time.timeScale);
        // Space pauses and T resumes, the same as the pause and resume buttons.
        Run("key Space");
        Assert.Equal(0, Time.timeScale);
        Run("key T");
        Assert.Equal(1, Time.timeScale);

        GameObject before = Obj("Player");
        // Restart reloads the scene, so a new Player object is found, the begin panel is back and
        // the score is 0.
        Assert.Contains("FadePanel: [FadeIn]", Run("click PauseButton", "click RestartButton"));
        Run("wait 1");
        Assert.NotSame(before, Obj("Player"));
        Assert.True(Active("BeginPanel"));
        Assert.Equal("0", Text("ScoreText"));
        Assert.Contains("FadePanel: [FadeIn]", Run("click PauseButton", "click MenuButton"));
        Assert.StartsWith("scene: MainMenu", Run("wait 1"));
    }

    [Fact]
    public void DrivingScoresAndShiftsTheWorldBack()
    {
        Play();
        GameObject player = Obj("Player");
        CarController car = player.GetComponent<CarController>();
        Rigidbody body = player.GetComponent<Rigidbody>();
        Assert.Equal(new Vector3(0, 0, 35).ToString(), body.velocity.ToString());
        Assert.Equal(35, car.GetMaxSpeed());
        Run("key Space");
        // Road0, Scenery0, traffic and coins are all expected to move back along with the player.
        GameObject[] moved = new[] { "Road0", "Scenery0" }.Select(Obj).Concat(Traffic()).Concat(GameObject.FindGameObjectsWithTag("Pickupable")).ToArray();
        float[] before = moved.Select(o => o.transform.position.z).ToArray();
        RoadSpawn roadSpawn = Get<RoadSpawn>("RoadSpawn");
        float lastZ = roadSpawn.lastZ;
        // Set at z 100.6, the player is shifted back to 0.6 and everything else moves by -100. The
        // score shows 101 (100.6 rounded), and the camera sits at 0.6 - 10 = -9.4.
        player.transform.position = new Vector3(2.5f, 0, 100.6f);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(0.6f, player.transform.position.z, 3);
        Assert.All(moved.Select((o, i) => o.transform.position.z - before[i]), d => Assert.Equal(-100, d, 3));
        Assert.Equal(lastZ - 100, roadSpawn.lastZ);
        Assert.Equal("101", Text("ScoreText"));
        Assert.Equal(new Vector3(0, 5, -9.4f).ToString(), Obj("MainCamera").transform.position.ToString());

        // Two more shifts keep max speed at 35, and the third shift raises it to 35.5.
        for (int shift = 2; shift <= 3; shift++)
        {
            Assert.Equal(35, car.GetMaxSpeed());
            player.transform.position = new Vector3(2.5f, 0, 100.6f);
            Engine.Frame();
        }
        Assert.Equal(35.5f, car.GetMaxSpeed());
        Run("key T", "wait 1");
        Assert.InRange(body.velocity.magnitude, 35.5f, 35.54f);
        // Pausing with Space keeps the body's speed at 35.5.
        Run("wait 1", "key Space");
        Assert.InRange(body.velocity.magnitude, 35.5f, 35.54f);
        player.transform.position = new Vector3(2.5f, 0, 250.4f);
        Engine.Frame();
        // A shift from z 250.4 sets max speed to 36.5.
        Assert.Equal(36.5f, car.GetMaxSpeed());

        WheelCollider wheel = Get<WheelCollider>("WheelFrontLeft");
        Assert.Equal(20000, wheel.suspensionSpring.spring, 1);
        Assert.Equal(3200, wheel.suspensionSpring.damper, 1);
    }

    [Fact]
    public void SteerHelperSetsTheLaneAndTheWheelFollowsTheCar()
    {
        Play();
        // The steer helper starts at 2.5, the player's starting x. A target of 0 turns the wheels
        // to a negative angle, and the on-screen wheel rotates by -90 times that angle.
        Assert.Equal(2.5f, Get<UnityEngine.UI.Slider>("SteerHelperSlider").value);
        Run("slide SteerHelperSlider 0");
        Run("wait 0.1");
        CarController car = Get<CarController>("Player");
        Assert.True(car.GetCurrentAngle() < 0);
        Assert.Equal(Quaternion.Euler(0, 0, -90 * car.GetCurrentAngle()), Obj("SteerHelperWheel").transform.rotation);
        Run("wait 3");
        // After three seconds the car has settled at x 0 to one decimal.
        Assert.Equal(0, Obj("Player").transform.position.x, 1);
    }

    [Fact]
    public void SteeringSliderAndTiltSetTheWheelsAngle()
    {
        PlayerPrefs.SetInt("SteerHelper", 0);
        Restart();
        Play();
        Assert.True(Active("SteeringSlider") && !Active("SteerHelperSlider"));
        Run("slide SteeringSlider 0.5");
        // A slider value of 0.5 steers only the front wheels, to 7.5 degrees (15 per unit), and
        // turns the on-screen wheel -45 degrees (-90 per unit).
        Assert.Equal(7.5f, Get<WheelCollider>("WheelFrontLeft").steerAngle);
        Assert.Equal(0, Get<WheelCollider>("WheelRearLeft").steerAngle);
        Assert.Equal(Quaternion.Euler(0, 0, -45), Obj("SteeringWheel").transform.rotation);
        Run("wait 0.5");
        Assert.True(Obj("Player").transform.position.x > 2.6f);
        // After GameOver, slider input no longer changes the angle. The game-over header shows the
        // mode without the helper, and that mode's high score is saved.
        Get<GameController>("GameController").GameOver();
        Run("slide SteeringSlider -0.5");
        Assert.Equal("Without steer helper", Text("SteerModeHeader"));
        Assert.True(Active("SteerModeCross"));
        Assert.True(PlayerPrefs.GetFloat("HighScoreWithoutSteer") > 0);
        Assert.Equal(7.5f, Get<WheelCollider>("WheelFrontLeft").steerAngle);

        Restart();
        // Tilt given before Play sets the slider to -0.25, which gives -0.25 × 15 = -3.75 degrees
        // at the front wheels.
        Run("tilt -0.5");
        Play();
        Assert.Equal(-0.25f, Get<UnityEngine.UI.Slider>("SteeringSlider").value);
        Assert.Equal(-3.75f, Get<WheelCollider>("WheelFrontRight").steerAngle);
    }
}
