// The host's part: loads the level in code (no scene file, no art), then runs one step for each
// line of standard input and prints a status line after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
	/// <summary>
	/// Set by Load and used by Step, whose button lines call its methods on it.
	/// </summary>
	public static FinderForPlayer finder;
	/// <summary>
	/// The car chosen while the level wakes; Step sends contacts to it and Status reads it.
	/// </summary>
	public static pPlayer player;
	static Text timer;

	static void Main(string[] args)
	{
		// Parsing and the status line use '.' for decimals whatever the machine's culture.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		// Each argument other than "phone" must be a whole number, or int.Parse throws before the
		// level loads; with several, the last one is the car left saved.
		Application.isMobilePlatform = args.Contains("phone");
		foreach (string car in args.Where(a => a != "phone")) {
			PlayerPrefs.SetInt("CurrentCar", int.Parse(car));
		}
		Load();
		// Runs until standard input ends; a failing line prints its exception message instead of
		// stopping the run, and the status line follows either way.
		for (string line; (line = Console.ReadLine()) != null; ) {
			try {
				Step(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
			Console.WriteLine(Status());
		}
	}

	/// <summary>
	/// Builds the objects that the scripts find by name or tag or read through their fields, and puts
	/// them in play; the car then stands on the ground.
	/// </summary>
	public static FinderForPlayer Load()
	{
		// Only objects made through Make go into play; the others (popup, effects, police,
		// traffic) stay out of the scene as templates that no lookup finds and only Instantiate
		// copies.
		List<GameObject> scene = new List<GameObject>();
		GameObject Make(string name, string tag = "Untagged", bool active = true) {
			GameObject go = new GameObject(name) { tag = tag };
			go.SetActive(active);
			scene.Add(go);
			return go;
		}
		// Traffic templates: agent speed 10 moves a copy 0.2 units in each 0.02 s frame.
		GameObject Traffic(string name) {
			GameObject go = new GameObject(name);
			go.AddComponent<NavMeshAgent>().speed = 10;
			go.AddComponent<Collider>();
			go.AddComponent<AICT>();
			return go;
		}

		GameObject popup = new GameObject("popup");
		GameObject cam = Make("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		GameObject healthBar = Make("healthBar"), fader = Make("fader", active: false), pause = Make("pause", active: false);
		GameObject win = Make("win", active: false), lose = Make("Lose", active: false);
		lose.AddComponent<HideObjectsOnEnable>().gos = new[] { Make("controls"), Make("HUD") };
		Text score = Make("score").AddComponent<Text>();
		timer = Make("timer").AddComponent<Text>();
		timer.text = "0:00";
		timer.gameObject.AddComponent<TimerB>();

		GameObject[] cars = new GameObject[2];
		for (int i = 0; i < cars.Length; i++) {
			// Both cars start inactive with the Player tag; the one picked is switched on while
			// the level wakes.
			cars[i] = Make("PlayerCar" + i, "Player", false);
			cars[i].AddComponent<Rigidbody>().mass = 1000;
			cars[i].AddComponent<Collider>();
			pPlayer car = cars[i].AddComponent<pPlayer>();
			// On the car's own object, so contacts that Step sends to the car also reach this
			// ground check.
			car.carInGround = cars[i].AddComponent<pCarInGround>();
			car.health = 100;
			car.speedMov = 5000;
			car.cam = cam;
			car.healthBar = healthBar.transform;
			car.fader = fader;
			car.pause = pause;
			car.win = win;
			car.lose = lose;
			car.fxfire = new GameObject("Fx_fire");
			car.fxexp = new GameObject("Explosion");
			car.txtScore = score;
		}
		finder = Make("FinderForPlayer").AddComponent<FinderForPlayer>();
		finder.bandit = Make("bandit");
		finder.bandit.AddComponent<Rigidbody>();
		finder.playerCars = cars;

		foreach (Vector3 at in new[] { new Vector3(0, 0, 60), new Vector3(-60, 0, 0) }) {
			GameObject spawn = Make("Spawn", "Spawn");
			spawn.transform.position = at;
			spawn.AddComponent<pSpawn>();
			spawn.AddComponent<MeshRenderer>();
		}
		pSpawns bots = Make("SpawnBots").AddComponent<pSpawns>();
		// Copies get their own fires: children are copied with their parent, and ai.fire and
		// ai.fire2 are pointed at those copies.
		bots.goPolice = new GameObject("Police") { tag = "Police" };
		bots.goPolice.AddComponent<NavMeshAgent>();
		bots.goPolice.AddComponent<Rigidbody>();
		bots.goPolice.AddComponent<Collider>();
		pAI ai = bots.goPolice.AddComponent<pAI>();
		ai.txtScore = popup;
		ai.fire = new GameObject("fire");
		ai.fire2 = new GameObject("fire2");
		foreach (GameObject fire in new[] { ai.fire, ai.fire2 }) {
			fire.SetActive(false);
			fire.transform.SetParent(bots.goPolice.transform);
		}
		bots.goAmbulance = Traffic("Ambulance");
		bots.CarAI = Enumerable.Range(0, 8).Select(i => Traffic("CarAI" + i)).ToArray();

		foreach (string sound in new[] { "sndDamage", "sndExp", "sndCoin" }) {
			Make(sound).AddComponent<AudioSource>();
		}
		Make("GBNHZshow").AddComponent<GBNHZshow>();
		for (int i = 0; i < 2; i++) {
			GameObject coin = Make("Coin" + i), box = Make("Box" + i);
			coin.transform.position = new Vector3(-5, 0, 10 + 10 * i);
			coin.AddComponent<Collider>();
			coin.AddComponent<pCoin>().text = popup;
			box.transform.position = new Vector3(5, 0, 10 + 10 * i);
			box.AddComponent<Rigidbody>();
			box.AddComponent<Collider>();
			box.AddComponent<RBOnCollision>().txtScore = popup;
		}
		Make("Wat", "Wat").AddComponent<Collider>();
		Make("Ground", "Ground").AddComponent<Collider>();

		// Every object is in the scene before any wakes, so the car switched on during waking is
		// woken too.
		Host.Load(scene.ToArray());
		// Read only now, since curCar is chosen while the level wakes.
		player = cars[finder.curCar].GetComponent<pPlayer>();
		// No frame runs here: the contact alone puts the car on the ground before the first input
		// line.
		Step("enter Ground");
		return finder;
	}

	/// <summary>
	/// One line of input: "hit NAME", "enter NAME" or "exit NAME" for a contact between the car and
	/// that object; a FinderForPlayer method and its argument, as the on-screen buttons call it; or
	/// a frame count (1 when left out) and the names of the keys held meanwhile.
	/// </summary>
	public static void Step(string line)
	{
		// An empty or blank line gives no words and so runs one frame with no keys held.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A name that Find misses (unknown, hidden or gone) gives null, and the contact then
		// throws.
		if (words.Length == 2 && words[0] is "hit" or "enter" or "exit") {
			string message = words[0] == "hit" ? "OnCollisionEnter" : words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
			Host.Touch(message, player.gameObject, GameObject.Find(words[1]));
			return;
		}
		MethodInfo button = words.Length > 0 ? typeof(FinderForPlayer).GetMethod(words[0]) : null;
		if (button != null) {
			ParameterInfo[] p = button.GetParameters();
			// Only the next word is converted, to the first parameter's type, so "SetKU true"
			// calls SetKU(true); a missing word throws and extra words are ignored.
			button.Invoke(finder, p.Length == 0 ? null : new[] { Convert.ChangeType(words[1], p[0].ParameterType) });
			return;
		}
		// Only the first word counts as frames, yet every numeric word is left out of the keys: "2
		// 3 X" runs 2 frames holding X; zero or a negative runs none but still sets the keys.
		int frames = words.Length > 0 && int.TryParse(words[0], out int n) ? n : 1;
		// Key names are case-sensitive; an unknown one throws here, before Hold, so the held keys
		// stay as they were.
		Host.Hold(words.Where(w => !int.TryParse(w, out _)).Select(Enum.Parse<KeyCode>).ToArray());
		for (int i = 0; i < frames; i++) {
			Host.Frame();
		}
	}

	/// <summary>
	/// Positions and speed with two decimals, field of view with one.
	/// </summary>
	public static string Status()
	{
		Vector3 p = player.transform.position;
		float speed = player.GetComponent<Rigidbody>().velocity.magnitude;
		float fov = player.cam.GetComponent<Camera>().fieldOfView;
		return $"{timer.text} pos {p.x:0.00} {p.y:0.00} {p.z:0.00} speed {speed:0.00} fov {fov:0.0} health {player.health} score {player.scores} gameover {player.gameover} timeScale {Time.timeScale}";
	}
}
