// The start: the host's part. Builds scene 0 in code from the objects that the scripts' fields name, runs
// the Unity stand-in's loop (stubs/UnityEngine) on the commands typed on standard input, and prints what a
// player would see after each.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Game
{
	const int ShipLayer = 8;

	/// <summary>
	/// Scripts get Start on the first frame, so the opening "wait 1" runs it and prints the first
	/// screen; after that each line read is one command, until standard input ends.
	/// </summary>
	public static void Main()
	{
		Start();
		Console.Write(Run("wait 1"));
		for (string line; (line = Console.ReadLine()) != null;)
			Console.Write(Run(line));
	}

	/// <summary>Builds scene 0; its scripts start on the first frame.</summary>
	public static void Start()
	{
		// Load calls BuildScene, so the builder must be set first; the same builder runs again
		// whenever a script calls Application.LoadLevel.
		Engine.BuildScene = Build;
		Engine.Load();
	}

	/// <summary>Runs one typed command and shows the screen after it.</summary>
	public static string Run(string command)
	{
		// The appended empty word means word[0] exists even for a blank line, which falls through
		// to the help text; a command missing its number passes the empty word to Parse, which
		// throws a FormatException.
		var word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
		switch (word[0])
		{
			case "click":
				Engine.Clicks.Add(new Vector2(float.Parse(word[1]), float.Parse(word[2])));
				Frames(1);
				break;
			// The key name is matched ignoring case, so "hold w 10" works; every held key is
			// released after the N frames.
			case "hold":
				Engine.Held.Add(Enum.Parse<KeyCode>(word[1], true));
				Frames(int.Parse(word[2]));
				Engine.Held.Clear();
				break;
			// Input.GetButtonUp("Jump") is true only while JumpReleased is set, so a script sees
			// the release for exactly one frame.
			case "fire":
				Engine.JumpReleased = true;
				Frames(1);
				Engine.JumpReleased = false;
				break;
			case "wait":
				Frames(int.Parse(word[1]));
				break;
			case "repopulate":
				GameObject.Find("Populator").GetComponent<ScriptPopulate>().Repopulate = true;
				Frames(1);
				break;
			default:
				return "commands: click X Y | hold A|D|W N | fire | wait N | repopulate\n";
		}
		return Show();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; ++i)
			Engine.Frame();
	}

	/// <summary>
	/// Builds the text screen: the first splash still in play, the three HUD texts, the labels of
	/// the last draw pass, the sounds heard, one line for the ship and one for each clone in
	/// Engine.Objects order, and the camera's x.
	/// </summary>
	static string Show()
	{
		var screen = new StringBuilder();
		var splash = new[] { "Splash", "Splash2", "Splash3" }.FirstOrDefault(name => GameObject.Find(name));
		screen.AppendLine("splash: " + (splash ?? "none"));
		// All three must be in play: Find gives null for a missing one, and GetComponent on that
		// null throws.
		screen.AppendLine(string.Join(" | ", new[] { "SCORE", "TIME", "SAVED" }.Select(name => GameObject.Find(name).GetComponent<TextMesh>().text)));
		screen.AppendLine("drawn: " + string.Join(", ", Engine.Drawn));
		screen.AppendLine("sounds: " + string.Join(", ", Engine.Sounds));
		// Sounds keeps every clip until it is cleared, so clearing it after printing makes each
		// screen list only the sounds since the one before; Drawn needs no clearing here, because
		// every frame clears it.
		Engine.Sounds.Clear();
		foreach (var o in Engine.Objects)
		{
			var p = o.transform.position;
			var at = $"at ({p.x:0.0}, {p.y:0.0})";
			// Thrust reads on only when a thrust clone exists and its emitter is emitting; with no
			// clone the null-conditional gives null, which is not true.
			if (o.name == "Ship")
				screen.AppendLine($"ship {at} heading {o.transform.eulerAngles.z:0} thrust {(GameObject.Find("Thrust(Clone)")?.GetComponent<ParticleEmitter>().emit == true ? "on" : "off")} decal {Look(GameObject.Find("Decal"))}");
			else if (o.name.EndsWith("(Clone)") && o.name != "Thrust(Clone)")
				screen.AppendLine($"{o.name.Replace("(Clone)", "")} {at} {Look(o)}".TrimEnd());
		}
		screen.AppendLine($"camera x {GameObject.Find("Camera").transform.position.x:0.0}");
		return screen.ToString();
	}

	/// <summary>
	/// Gives null for a missing object, renderer or material, which prints as nothing.
	/// </summary>
	static string Look(GameObject o) => o?.GetComponent<Renderer>()?.material?.name;

	/// <summary>
	/// Assets are bare named objects; only their names reach the screen, in the drawn and sounds
	/// lines.
	/// </summary>
	static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

	static GameObject Put(string name, float x, float y, Transform parent = null, float radius = 0)
	{
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		o.transform.parent = parent;
		if (radius > 0)
			o.AddComponent<Collider>().radius = radius;
		return o;
	}

	/// <summary>
	/// The object is taken out of play before any component is added, because Add awakens a
	/// MonoBehaviour only on an object in play, so a prefab's scripts never run, only its copies'
	/// do; with a radius it also gets a Rigidbody, so its copies can move.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged", float radius = 0)
	{
		var o = new GameObject(name) { tag = tag };
		Engine.Prefab(o);
		if (radius > 0)
		{
			o.AddComponent<Rigidbody>();
			o.AddComponent<Collider>().radius = radius;
		}
		return o;
	}

	/// <summary>Scene 0: rocks are scattered over x -6 to 140; the ship starts left of them, beside the rescue zone.</summary>
	static void Build()
	{
		var explosion = Prefab("Explosion").transform;
		var thrust = Prefab("Thrust");
		thrust.AddComponent<ParticleEmitter>();
		var bullet = Prefab("Bullet", "Bullet", 0.2f).transform;
		var gameOver = Prefab("Gameovertex");
		gameOver.AddComponent<TextMesh>().text = "GAME OVER";

		var victim = Prefab("Victim", radius: 0.4f);
		victim.layer = ShipLayer;
		var follow = victim.AddComponent<ScriptSmoothFollow>();
		follow.Killed_Explosion_pref = explosion;
		follow.DeathSound = Asset<AudioClip>("VictimDeath");

		Transform tier = null; // each tier's prefab points at the next one
		// Built from tier 3 down, so each tier can point at one already made: tier 3 gets null,
		// tier 2 gets tier 3 and tier 1 gets tier 2, and tier ends as tier 1 for the populator.
		// Radii are 0.4 × (4 − t): 1.2, 0.8 and 0.4.
		for (int t = 3; t >= 1; --t)
		{
			var rock = Prefab("prefab_asteroids_tier" + t, "Asteroid_Tier" + t, 0.4f * (4 - t));
			var asteroid = rock.AddComponent<ScriptAsteroid>();
			asteroid.tier2_asteroid_prefab = asteroid.tier3_asteroid_prefab = tier;
			asteroid.asteroidSpeed = 100f;
			(asteroid.First, asteroid.Second, asteroid.Third) = (Asset<Material>("Rock1"), Asset<Material>("Rock2"), Asset<Material>("Rock3"));
			asteroid.DeathSound = Asset<AudioClip>("RockBreak");
			// Each rock starts with its first material.
			rock.AddComponent<Renderer>().material = asteroid.First;
			tier = rock.transform;
		}

		var gui = new GameObject("GUI");
		var hud = gui.AddComponent<ScriptGUI>();
		gui.AddComponent<AudioSource>();
		// At (-8, 0) with radius 0.5 the ship is 3.5 from the rescue zone's centre, past the 0.5 +
		// 2.5 = 3 at which they would touch, so the zone does not fire on the first frame.
		var ship = Put("Ship", -8f, 0f, radius: 0.5f);
		ship.layer = ShipLayer;
		ship.AddComponent<Rigidbody>();
		var player = ship.AddComponent<ScriptPlayer>();
		// The decal is a child placed at the ship's spot, so it moves and turns with the ship.
		var decal = Put("Decal", -8f, 0f, ship.transform).AddComponent<ScriptPlayerDecal>();
		(decal.First, decal.Second, decal.Third, decal.Fourth) = (Asset<Material>("Decal1"), Asset<Material>("Decal2"), Asset<Material>("Decal3"), Asset<Material>("Decal4"));
		decal.gameObject.AddComponent<Renderer>().material = decal.First;
		var camera = Put("Camera", 0f, 0f).AddComponent<ScriptCamera>();
		camera.Target = ship.transform;
		camera.right_bound = 125f;
		var populator = new GameObject("Populator").AddComponent<ScriptPopulate>();
		populator.Asteroid_Population = 20;
		populator.Asteroid_pref = tier;
		populator.CountdownGUI = gui.transform;
		// Trigger zones get OnTriggerEnter instead of OnCollisionEnter: the ship must come within
		// 0.5 + 2.5 = 3 of (-11.5, 0) to rescue, and within 0.5 + 3 = 3.5 of (135, 0) to pick up.
		Put("Victim_Rescue_Zone", -11.5f, 0f, radius: 2.5f).GetComponent<Collider>().isTrigger = true;
		Put("Victim_Pickup_Zone", 135f, 0f, radius: 3f).GetComponent<Collider>().isTrigger = true;
		Engine.SetApart(ShipLayer, ShipLayer);

		player.Thrust_pref = thrust.transform;
		// At heading 0 the thrust point sits 0.6 below the ship and the bullet point 0.8 above it,
		// at the nose; both are children, so they follow the ship's turns.
		player.Thrust_pos = Put("Thrust_pos", -8f, -0.6f, ship.transform).transform;
		player.Bullet_pref = bullet;
		player.Bullet_pos = Put("Bullet_pos", -8f, 0.8f, ship.transform).transform;
		player.Victim_pref = victim.transform;
		player.Camera = camera.transform;
		player.Bullet_speed = 2000f;
		player.Bullet_Life = 0.4f;
		player.CountdownGUI = gui.transform;
		player.Killed_Explosion_pref = explosion;
		(player.BulletSound, player.DeathSound, player.VictimPickupSound, player.VictimDropoffSound) =
			(Asset<AudioClip>("BulletSound"), Asset<AudioClip>("ShipDeath"), Asset<AudioClip>("VictimPickup"), Asset<AudioClip>("VictimDropoff"));

		hud.Player = ship.transform;
		hud.Populator = populator.transform;
		(hud.Splash, hud.Splash2, hud.Splash3) = (Put("Splash", 0f, 0f).transform, Put("Splash2", 0f, 0f).transform, Put("Splash3", 0f, 0f).transform);
		hud.Gameovertex = gameOver.transform;
		hud.Camera = camera.transform;
		(hud.Scoretex, hud.Helptex) = (Asset<Texture>("Scoretex"), Asset<Texture>("Helptex"));
		(hud.SCORE, hud.TIME, hud.SAVED) = (new GameObject("SCORE").AddComponent<TextMesh>(), new GameObject("TIME").AddComponent<TextMesh>(), new GameObject("SAVED").AddComponent<TextMesh>());
		(hud.ButtonPress, hud.MenuMusic, hud.MainMusic, hud.FastMusic, hud.TimesAlmostUp) = (Asset<AudioClip>("ButtonPress"),
			Asset<AudioClip>("MenuMusic"), Asset<AudioClip>("MainMusic"), Asset<AudioClip>("FastMusic"), Asset<AudioClip>("TimesAlmostUp"));
	}
}
