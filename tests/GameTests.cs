/*
 * Drives the level as the start program does, by Level.Load and Level.Step lines plus a few direct
 * calls and field edits, then checks positions, velocities, screen objects, time scale and the
 * captured log. Frames last 0.02 s, so 50 frames are one second at time scale 1. Lookups go
 * through GameObject.Find, which sees only active objects in play, so null means hidden, destroyed
 * or never in play.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game does, through the level as the start program loads it and
// steps it, then the rules that these rest on. The engine is static, so the tests of this one
// class run one at a time.
public class GameTests
{
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so each starts with no scene, saved values or
	/// keys, time scale 1, the same random sequence, and the console captured in log, where
	/// Debug.Log output lands.
	/// </summary>
	public GameTests()
	{
		Host.Reset();
		UnityEngine.Random.InitState(1);
		Console.SetOut(log);
	}

	static pPlayer Player => Level.player;
	static Vector3 Velocity => Player.GetComponent<Rigidbody>().velocity;
	static Camera Cam => Player.cam.GetComponent<Camera>();
	static string Timer => GameObject.Find("timer").GetComponent<Text>().text;
	static pSpawns Bots => GameObject.Find("SpawnBots").GetComponent<pSpawns>();
	static GameObject Find(string name) => GameObject.Find(name);

	/// <summary>
	/// Calls Step directly, not Main, so an exception fails the test instead of being printed, and
	/// no status line is written.
	/// </summary>
	static void Run(params string[] lines)
	{
		foreach (string line in lines) {
			Level.Step(line);
		}
	}

	/// <summary>
	/// The copy is put in play and woken at once, named with "(Clone)", the name that the hit lines
	/// use.
	/// </summary>
	static GameObject Spawn(GameObject prefab, float z)
	{
		return UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, z), Quaternion.identity);
	}

	[Fact]
	public void LevelStartKeepsOnlyTheSavedCar()
	{
		// Saved before Load, so the choice made while waking picks car 1.
		PlayerPrefs.SetInt("CurrentCar", 1);
		FinderForPlayer finder = Level.Load();
		Assert.True(Find("PlayerCar1").activeSelf);
		// Switching car 0 on again wakes its scripts, and the test expects them to take it out of
		// play once more.
		finder.playerCars[0].SetActive(true);
		Assert.Null(Find("PlayerCar0"));
		Assert.Equal(new[] { new Vector3(0, 0, 60), new Vector3(-60, 0, 0) }, finder.vspawns);
		Assert.Equal(2, finder.pspawns.Length);
	}

	[Fact]
	public void ArrowKeysDriveTheCarAndTheCameraFollows()
	{
		Level.Load();
		Run("51 DownArrow");
		Assert.Equal(-5 / 1.5f, Velocity.z, 2);
		Run("200 UpArrow");
		Assert.InRange(Cam.fieldOfView, 61, 72.5f);
		Assert.Equal(0.3f + (Cam.fieldOfView - 50) / 8, Player.cam.GetComponent<AudioSource>().pitch, 3);
		Vector3 at = Player.transform.position;
		Assert.Equal(new Vector3(at.x + 17, 25, at.z - 10), Player.cam.transform.position);
		float speed = Velocity.z;
		// The keys are read after the physics step, so the first frame still pushes forward.
		Run("2 X");
		Assert.Equal((speed + 0.1f) / 1.1f, Velocity.z, 3);
	}

	[Fact]
	public void SteeringTurnsWithSpeedIsMirroredInReverseAndNeedsTheGround()
	{
		Level.Load();
		Run("10 LeftArrow");
		Assert.Equal(new Vector3(0, 0, 1), Player.transform.forward);
		Run("50 UpArrow", "10 UpArrow LeftArrow");
		float x = Player.transform.forward.x;
		Assert.True(x < 0);
		Run("5 DownArrow LeftArrow");
		Assert.True(Player.transform.forward.x > x);
		// Leaves the ground, then runs one frame; with no drag in this engine, an unchanged speed
		// shows that the keys gave no force.
		Run("exit Ground", "1");
		float speed = Velocity.magnitude;
		Run("50 UpArrow");
		Assert.Equal(speed, Velocity.magnitude);
	}

	[Fact]
	public void YFreezeAfterThreeSecondsAndDownforceAboveY35()
	{
		Level.Load();
		Rigidbody rb = Player.GetComponent<Rigidbody>();
		// 140 frames are 2.8 s and 160 are 3.2 s, on either side of the three-second freeze;
		// constraints are stored but not applied here, so only the field shows it.
		Run("140");
		Assert.Equal(RigidbodyConstraints.None, rb.constraints);
		Run("20");
		Assert.Equal(RigidbodyConstraints.FreezePositionY, rb.constraints);
		Player.transform.position = new Vector3(0, 3, 0);
		Run("1");
		Assert.Equal(0, rb.velocity.y);
		Player.transform.position = new Vector3(0, 4, 0);
		Run("1");
		Assert.True(rb.velocity.y < 0);
	}

	[Fact]
	public void OnScreenButtonsDriveTheCarOnAPhone()
	{
		Application.isMobilePlatform = true;
		Level.Load();
		Run("SetKU true", "50");
		Assert.Equal(5, Velocity.z, 2);
		Run("SetKU false", "SetKL true", "50");
		Assert.Equal(5, Velocity.magnitude, 2);
		Assert.True(Player.transform.forward.x < 0);
	}

	[Fact]
	public void PauseStopsTheCarAndTheTimer()
	{
		Level.Load();
		// Pausing rests on time scale 0: the host then gives deltaTime 0 and skips FixedUpdate and
		// the rigidbody step, so 100 frames move nothing; after SetTime(1), 60 frames are 1.2 s,
		// "0:01".
		Run("SetTime 0", "100 UpArrow");
		Assert.Equal("0:00", Timer);
		Assert.Equal(0, Player.transform.position.z);
		Player.SetTime(1);
		Run("60");
		Assert.Equal("0:01", Timer);
	}

	[Fact]
	public void TimerShowsPaddedSecondsAtNormalSpeedOnly()
	{
		Level.Load();
		// 3260 frames are 65.2 s, "1:05"; 250 more reach 70.2 s, "1:10"; after Lose the time scale
		// is below 1 and 200 more frames leave the timer unchanged.
		Run("3260");
		Assert.Equal("1:05", Timer);
		Run("250");
		Assert.Equal("1:10", Timer);
		Run("Lose", "200");
		Assert.Equal("1:10", Timer);
	}

	[Fact]
	public void SKeyAddsToTheSavedScoreUntilGameOver()
	{
		PlayerPrefs.SetInt("SCORES", 100);
		Level.Load();
		// "S" alone is one frame with S just pressed; from the saved 100 the test expects 600, and
		// after Win another press changes nothing.
		Run("S", "1");
		Assert.Equal("SCORE: 600", Find("score").GetComponent<Text>().text);
		Run("Win", "S");
		Assert.Equal(600, Player.scores);
	}

	[Fact]
	public void CrashesCostHealthAndTheBoundaryEndsTheGame()
	{
		Level.Load();
		// A hundred contacts with no frame between them; the test only bounds the resulting
		// health.
		for (int i = 0; i < 100; i++) {
			Run("hit Box0");
		}
		Run("1");
		Assert.InRange(Player.health, 65, 95);
		Assert.Equal(Player.health / 100, Find("healthBar").transform.localScale.x);
		Run("enter Wat", "1");
		Assert.True(Player.gameover);
		Assert.NotNull(Find("fader"));
		Assert.NotNull(Find("Lose"));
		Assert.NotNull(Find("Explosion(Clone)"));
		Assert.NotNull(Find("Fx_fire(Clone)"));
		Assert.Equal(0.4f, Time.timeScale);
		Assert.Contains("an ad would show", log.ToString());
	}

	[Fact]
	public void HealthStaysWithinZeroAndAHundred()
	{
		Level.Load();
		Player.health = 150;
		Run("1");
		Assert.Equal(100, Player.health);
		Player.health = -5;
		Run("1");
		Assert.Equal(0, Player.health);
		Assert.True(Player.gameover);
	}

	[Theory]
	[InlineData("Win", "win", 0f)]
	[InlineData("Lose", "Lose", 0.333f)]
	public void EndWindowsShowTheirWindowAndSetTime(string button, string window, float timeScale)
	{
		Level.Load();
		Run(button);
		Assert.True(Player.gameover);
		Assert.NotNull(Find("fader"));
		Assert.NotNull(Find(window));
		Assert.Equal(timeScale, Time.timeScale);
		Assert.Contains("an ad would show", log.ToString());
	}

	[Fact]
	public void RAfterLosingRestartsTheRound()
	{
		Level.Load();
		// Showing Lose runs HideObjectsOnEnable, which hides controls and HUD; restarting must
		// show them again and remove the end screens and effects.
		Run("enter Wat", "1");
		Assert.Null(Find("controls"));
		Run("R");
		Assert.Equal(100, Player.health);
		Assert.False(Player.gameover);
		Assert.NotNull(Find("controls"));
		Assert.NotNull(Find("HUD"));
		Assert.Null(Find("Lose"));
		Assert.Null(Find("fader"));
		Assert.Null(Find("Explosion(Clone)"));
		Assert.Null(Find("Fx_fire(Clone)"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LoadLevelAsksForTheLevel()
	{
		Level.Load();
		Run("LoadLevel Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
		Player.LoadLevel("Garage");
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void PoliceChaseAndTheFourthHitWrecksThem()
	{
		Level.Load();
		// Starts 30 units ahead of the car; after 10 frames (0.2 s) it is expected 4.6 units
		// closer, 23 units per second, and still there after a hit and 40 more frames.
		pAI police = Spawn(Bots.goPolice, 30).GetComponent<pAI>();
		Run("10");
		Assert.Equal(30 - 23 * 0.2f, police.transform.position.z, 2);
		Run("hit Police(Clone)", "40");
		Assert.Equal(30 - 23 * 0.2f, police.transform.position.z, 2);
		Run("20", "hit Police(Clone)", "60", "hit Police(Clone)", "60", "hit Police(Clone)");
		Assert.Equal(0, police.health);
		Assert.Equal(4 * 5 + 20, Player.scores);
		Assert.Equal(1, Player.camExpEffect);
		Assert.True(police.fire.activeSelf && police.fire2.activeSelf);
		// Instantiate pointed the copy's fire at its own child, so the template's fire stays
		// hidden.
		Assert.False(Bots.goPolice.GetComponent<pAI>().fire.activeSelf);
		Assert.True(Find("sndExp").GetComponent<AudioSource>().isPlaying);
		Assert.True(Find("sndDamage").GetComponent<AudioSource>().isPlaying);
		Assert.InRange(Player.health, 80, 95);
		Assert.NotNull(Find("popup(Clone)"));
	}

	[Fact]
	public void StunnedHitsDoNotCountAndFarPoliceAreRemoved()
	{
		Level.Load();
		GameObject police = Spawn(Bots.goPolice, 74);
		// Two hits with no frame between them; the test expects only one to count.
		Run("hit Police(Clone)", "hit Police(Clone)");
		Assert.Equal(60, police.GetComponent<pAI>().health);
		Run("25");
		Assert.NotNull(Find("Police(Clone)"));
		// 74 and 76 lie on either side of the removal distance from the car near the origin; a
		// wreck goes sooner, between 59 and 61.
		police.transform.position = new Vector3(0, 0, 76);
		Run("25");
		Assert.Null(Find("Police(Clone)"));

		GameObject wreck = Spawn(Bots.goPolice, 59);
		Run("hit Police(Clone)", "30", "hit Police(Clone)", "30", "hit Police(Clone)", "30", "hit Police(Clone)", "1");
		Assert.NotNull(Find("Police(Clone)"));
		wreck.transform.position = new Vector3(0, 0, 61);
		Run("1");
		Assert.Null(Find("Police(Clone)"));
	}

	[Fact]
	public void SpawnPointsCreatePoliceAndTrafficFromFiveSeconds()
	{
		FinderForPlayer finder = Level.Load();
		// 240 frames are 4.8 s, before any spawn; 40 more reach 5.6 s.
		Run("240");
		Assert.Null(GameObject.FindGameObjectsWithTag("Spawn")[0].GetComponent<MeshRenderer>());
		Assert.Empty(GameObject.FindGameObjectsWithTag("Police"));
		Run("40");
		// Each point waits 1.2 s after a spawn.
		Assert.Equal(2, log.ToString().Split("CreateBot").Length - 1);
		Transform cop = GameObject.FindGameObjectsWithTag("Police")[0].transform;
		Assert.True(Vector3.Distance((Player.transform.position - cop.position).normalized, cop.forward) < 0.001f);
		GameObject traffic = null;
		// Traffic comes at random, so frames run, up to 1000, until one of these two copies
		// appears.
		for (int i = 0; i < 1000 && traffic == null; i++) {
			Run("1");
			traffic = Find("CarAI4(Clone)") ?? Find("CarAI7(Clone)");
		}
		// Turned at its spawn point, one unit up, toward its destination.
		Vector3 dst = traffic.GetComponent<AICT>().dst;
		Assert.Contains(finder.vspawns, at => Vector3.Distance((dst - at - new Vector3(0, 1, 0)).normalized, traffic.transform.forward) < 0.001f);
	}

	[Fact]
	public void NoSpawnOutsideTheRingOrAtElevenPolice()
	{
		Level.Load();
		// Here the car is 30 units from one point and about 108 from the other; the test expects
		// neither to spawn.
		Player.transform.position = new Vector3(30, 0, 60);
		Run("400");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Police"));
		for (int i = 0; i < 11; i++) {
			Spawn(Bots.goPolice, 0);
		}
		Player.transform.position = new Vector3();
		Run("400");
		Assert.Equal(11, GameObject.FindGameObjectsWithTag("Police").Length);
		Assert.Null(Find("CarAI4(Clone)") ?? Find("CarAI7(Clone)"));
	}

	[Fact]
	public void TrafficDrivesToASpawnPoint()
	{
		FinderForPlayer finder = Level.Load();
		// At the origin its destination is 60 units away; 50 frames at speed 10 cover 10, leaving
		// 50.
		GameObject car = Spawn(Bots.CarAI[4], 0);
		Vector3 dst = car.GetComponent<AICT>().dst;
		Assert.Contains(dst, finder.vspawns);
		Run("50");
		Assert.Equal(50, Vector3.Distance(car.transform.position, dst), 2);
	}

	[Fact]
	public void CoinsSpinAndPayOnPickup()
	{
		Level.Load();
		Run("50");
		// After one second, forward.z of -1 means the coin faces the other way.
		Assert.Equal(-1, Find("Coin0").transform.forward.z, 2);
		Run("enter Coin0");
		Assert.Equal(10, Player.scores);
		Assert.Null(Find("Coin0"));
		Assert.True(Find("sndCoin").GetComponent<AudioSource>().isPlaying);
		Assert.NotNull(Find("popup(Clone)"));
	}

	[Fact]
	public void PropsPayOnlyForTheFirstContact()
	{
		Level.Load();
		Run("1");
		// After one frame the box's mass reads 10; two contacts pay 5 only once.
		Assert.Equal(10, Find("Box0").GetComponent<Rigidbody>().mass);
		Run("hit Box0", "hit Box0");
		Assert.Equal(5, Player.scores);
		Assert.NotNull(Find("popup(Clone)"));
	}
}
