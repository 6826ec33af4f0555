/*
 * Drives the example through Game.Start and Game.Run as a player would, then checks the printed
 * screen and the objects in Engine.Objects. Each test begins with Game.Start, which destroys what
 * is in play and builds scene 0 again, so the helpers look objects up by name on each use rather
 * than keeping them. Play sets the asteroid count to zero before the first frame, when the scripts
 * start, and then clicks through the three splashes. Every frame lasts 0.02 seconds, so 50 frames
 * make one second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job of the game, then the rules they rest on, through the example's scene and commands.
// The engine is static, so the tests run one at a time in this one class.
public class JobTests
{
	static ScriptGUI Gui => GameObject.Find("GUI").GetComponent<ScriptGUI>();
	static GameObject Ship => GameObject.Find("Ship");
	static GameObject[] All(string name) => Engine.Objects.Where(o => o.name == name).ToArray();
	static ScriptPopulate Populator => GameObject.Find("Populator").GetComponent<ScriptPopulate>();
	static int Victims => All("Victim(Clone)").Length;

	/// <summary>The example's scene with no asteroids, past the splashes unless told not to.</summary>
	static void Play(bool clickThrough = true)
	{
		Game.Start();
		Populator.Asteroid_Population = 0;
		Game.Run("wait 1");
		if (clickThrough)
			new[] { "click 500 480", "click 1 1", "click 1 1" }.ToList().ForEach(c => Game.Run(c));
	}

	/// <summary>
	/// Rocks the populator makes get theGui set, as the populating test checks; a rock made here is
	/// given it by hand.
	/// </summary>
	static Transform Rock(Transform prefab, float x, float y)
	{
		var rock = (Transform)Object.Instantiate(prefab, new Vector3(x, y, 0), prefab.rotation);
		rock.GetComponent<ScriptAsteroid>().theGui = Gui.transform;
		return rock;
	}

	/// <summary>
	/// The ship is moved between frames, so any contact at its new place is found on the next frame
	/// that runs.
	/// </summary>
	static string MoveShip(float x, float y, int frames = 1)
	{
		Ship.transform.position = new Vector3(x, y, 0);
		return Game.Run("wait " + frames);
	}

	[Fact]
	public void Splash_to_play_needs_the_play_button_first()
	{
		Play(clickThrough: false);
		Assert.Contains("splash: Splash\n", Game.Run("click 10 10"));
		Assert.Contains("splash: Splash2\nSCORE: 0 | TIMELEFT: 200", Game.Run("click 500 480"));
		Assert.Contains("sounds: ButtonPress", Game.Run("click 1 1"));
		var screen = Game.Run("click 1 1");
		Assert.Contains("splash: none", screen);
		Assert.Contains("sounds: (stop), MainMusic", screen);
		Assert.True(Gui.PlayPressed);
	}

	[Fact]
	public void Countdown_shows_on_the_HUD_speeds_up_the_music_at_100_and_blinks_the_help()
	{
		Play();
		Assert.Contains("SCORE: 0 | TIMELEFT: 198 | VICTIMS SAVED: 0", Game.Run("wait 50"));
		// These 49 clicks and one more below make 50 frames of 0.02 s, one second, and the shown
		// time falls by one.
		Enumerable.Range(0, 49).ToList().ForEach(_ => Game.Run("click 1 1"));
		Assert.Contains("TIMELEFT: 197 ", Game.Run("click 1 1"));
		// Just above 100, so the next frame crosses it.
		Gui.TimeLeft = 100.01f;
		Assert.Contains("sounds: (stop), TimesAlmostUp, FastMusic\n", Game.Run("wait 1"));
		Assert.Contains("sounds: \n", Game.Run("wait 1"));
		// Over 60 frames the help is drawn in 20 to 40 of them, so it blinks rather than staying
		// on.
		var shown = Enumerable.Range(0, 60).Count(_ => Game.Run("wait 1").Contains("drawn: Helptex"));
		Assert.InRange(shown, 20, 40);
	}

	[Fact]
	public void Time_running_out_ends_the_game_with_score_doubled_per_victim_and_restart_reloads()
	{
		Play();
		(Gui.Score, Gui.VictimsSaved, Gui.TimeLeft) = (120, 3, 0.01f);
		Assert.Contains("drawn: Scoretex, FINAL SCORE: 960", Game.Run("wait 1"));
		var screen = Game.Run("wait 5");
		// Five more frames still show one game-over text, so it is made only once.
		Assert.Single(screen.Split('\n'), line => line.StartsWith("Gameovertex"));
		// After the end the ship no longer answers the keys.
		Assert.Contains("ship at (-8.0, 0.0)", Game.Run("hold W 10"));
		Game.Run("click 550 420");
		Assert.Contains("splash: Splash\nSCORE: 0 | TIMELEFT: 200", Game.Run("wait 1"));
	}

	[Fact]
	public void Ship_turns_thrusts_wraps_and_is_pushed_back_only_in_play()
	{
		Play(clickThrough: false);
		// Before the splashes are passed, W does not move the ship.
		Assert.Contains("ship at (-8.0, 0.0) heading 0", Game.Run("hold W 10"));
		Play();
		Assert.Contains("heading 270", Game.Run("hold D 45"));
		Game.Run("hold A 45");
		Assert.Contains("thrust on", Game.Run("hold W 10"));
		Assert.True(Ship.transform.position.y > 0);
		// From y 10.99 one frame carries the ship past the top edge, and it comes back below -10.
		Assert.Contains("thrust off", MoveShip(0, 10.99f));
		Assert.True(Ship.transform.position.y < -10 && Ship.GetComponent<ScriptPlayer>().Teleported);
		// Left of the rescue zone the ship is pushed back into x -8 to -7.
		MoveShip(-14.5f, 0);
		Assert.InRange(Ship.transform.position.x, -8f, -7f);
	}

	[Fact]
	public void Shots_fly_from_the_nose_wrap_and_expire_and_only_inside_x_minus_5_to_141()
	{
		Play();
		// At x -8 the ship is outside -5 to 141, so firing makes no bullet.
		Assert.DoesNotContain("Bullet", Game.Run("fire"));
		MoveShip(-5, 0);
		var screen = Game.Run("fire");
		Assert.Contains("BulletSound", screen);
		Assert.Contains("Bullet at (-5.0, 0.8)", screen);
		var bullet = All("Bullet(Clone)").Single();
		Assert.NotNull(bullet.GetComponent<ScriptBulletBehavior>());
		// The bullet lives 0.4 s, which is 20 frames: after 15 it has wrapped to below the ship,
		// and after 25 it is gone.
		Game.Run("wait 15");
		Assert.InRange(bullet.transform.position.y, -11f, 0f);
		Game.Run("wait 10");
		Assert.False(bullet);
	}

	[Fact]
	public void Asteroids_drift_spin_flicker_and_split_by_tier_when_shot()
	{
		Play();
		MoveShip(0, 0);
		var prefab = Populator.Asteroid_pref;
		// Points for shooting a tier 1, 2 and 3 rock.
		int[] points = { 10, 25, 50 };
		for (int tier = 1; tier <= 3; ++tier)
		{
			var rock = Rock(prefab, 0, 3);
			Game.Run("wait 6");
			Assert.NotEqual(0f, rock.position.x);
			Assert.Equal("Rock2", rock.GetComponent<Renderer>().material.name);
			var (score, time) = (Gui.Score, Gui.TimeLeft);
			// The rock has drifted over the six frames, so it is put back above the ship before
			// the shot.
			rock.position = new Vector3(0, 3, 0);
			Game.Run("fire");
			Assert.Contains("RockBreak", Game.Run("wait 3"));
			Assert.False(rock);
			Assert.Empty(All("Bullet(Clone)"));
			Assert.Equal(score + points[tier - 1], Gui.Score);
			Assert.InRange(Gui.TimeLeft - time, 2.8f, 3f);
			// Tiers 1 and 2 split into two rocks of the next tier; tier 3 leaves none.
			Assert.Equal(tier < 3 ? 2 : 0, All($"prefab_asteroids_tier{tier + 1}(Clone)").Length);
			// Every rock is cleared before the next tier's turn, so the counts above see only this
			// shot's pieces.
			Engine.Objects.Where(o => o.tag.StartsWith("Asteroid")).ToList().ForEach(Object.Destroy);
			prefab = rock.GetComponent<ScriptAsteroid>().tier2_asteroid_prefab;
		}
	}

	[Fact]
	public void Populating_scatters_tier_1_rocks_and_repopulate_clears_every_tier()
	{
		// Without Play the scene keeps its population of 20.
		Game.Start();
		Game.Run("wait 1");
		var first = All("prefab_asteroids_tier1(Clone)");
		Assert.Equal(20, first.Length);
		Assert.All(first, rock => Assert.Equal(Gui.transform, rock.GetComponent<ScriptAsteroid>().theGui));
		var tier3 = first[0].GetComponent<ScriptAsteroid>().tier2_asteroid_prefab.GetComponent<ScriptAsteroid>().tier3_asteroid_prefab;
		// A tier 3 rock in play must be cleared by the repopulate too.
		Object.Instantiate(tier3, Vector3.zero, tier3.rotation);
		Game.Run("repopulate");
		Assert.Equal(20, All("prefab_asteroids_tier1(Clone)").Length);
		Assert.Empty(All("prefab_asteroids_tier3(Clone)"));
		Assert.All(first, rock => Assert.False(rock));
	}

	[Fact]
	public void Pickup_brings_a_following_chain_once_and_the_rescue_counts_it()
	{
		Play();
		// The first pickup brings two victims.
		Assert.Contains("VictimPickup", MoveShip(135, 0));
		Assert.Equal(2, Victims);
		MoveShip(120, 0);
		// Leaving the zone and coming back for 100 frames brings no more while the chain is
		// carried.
		MoveShip(135, 0, 100);
		Assert.Equal(2, Victims);
		var chain = Ship.GetComponent<ScriptPlayer>().VictimArray;
		Assert.InRange(chain[2].position.y, -2f, -0.5f);
		Assert.InRange(chain[2].position.x, 134f, 136f);
		var time = Gui.TimeLeft;
		// Dropping the chain at the rescue zone counts both victims, removes them and adds just
		// under 10 s to the clock.
		Assert.Contains("VICTIMS SAVED: 2", MoveShip(-10, 0));
		Assert.Equal(0, Victims);
		Assert.InRange(Gui.TimeLeft - time, 9.9f, 10f);
		MoveShip(135, 0);
		// The next pickup brings one more than the last: three.
		Assert.Equal(3, Victims);
	}

	[Fact]
	public void Each_pickup_brings_one_more_after_eight_rescues_too()
	{
		Play();
		for (int rescue = 0; rescue < 8; ++rescue)
		{
			MoveShip(135, 0);
			MoveShip(-10, 0);
		}
		// Eight pickups of 2 to 9 victims save 2 + 3 + … + 9 = 44; the ninth brings 10, for 54.
		Assert.Equal(44, Gui.VictimsSaved);
		Assert.Contains("VictimPickup", MoveShip(135, 0));
		Assert.Equal(10, Victims);
		Assert.Contains("VICTIMS SAVED: 54", MoveShip(-10, 0));
	}

	[Fact]
	public void A_hit_victim_is_lost_from_the_rescue_and_a_hit_ship_ends_the_game()
	{
		Play();
		var rock = Rock(Populator.Asteroid_pref, 100, 0);
		MoveShip(135, 0);
		var victim = Ship.GetComponent<ScriptPlayer>().VictimArray[2];
		// One unit below the last victim, within the 1.2 + 0.4 = 1.6 at which a tier 1 rock and a
		// victim touch, so the hit comes on the next frame.
		rock.position = victim.position + Vector3.down;
		var screen = Game.Run("wait 1");
		Assert.Contains("VictimDeath", screen);
		Assert.Contains("Explosion at", screen);
		Assert.False(victim);
		// Only the one surviving victim of the two is counted.
		Assert.Contains("VICTIMS SAVED: 1", MoveShip(-10, 0));
		// A rock on the ship destroys it and ends the game.
		rock.position = Ship.transform.position;
		Assert.Contains("ShipDeath", Game.Run("wait 1"));
		Assert.Null(GameObject.Find("Ship"));
		Assert.True(Gui.GAMEOVER);
	}

	[Fact]
	public void Camera_follows_the_ship_x_smoothly_within_its_bounds()
	{
		Play();
		// After 10 frames the camera is only part of the way from 0 toward 50; after 300 it is
		// there, its y stays 0, and it stops at right_bound 125 however far right the ship goes.
		Assert.InRange(float.Parse(MoveShip(50, 5, 10).Split("camera x ")[1]), 0.5f, 10f);
		Assert.Contains("camera x 50.0", MoveShip(50, 5, 300));
		Assert.Equal(0f, GameObject.Find("Camera").transform.position.y);
		Assert.Contains("camera x 125.0", MoveShip(140, 0, 300));
	}

	[Fact]
	public void Decal_cycles_four_materials_every_fifth_frame()
	{
		Play(clickThrough: false);
		var decal = GameObject.Find("Decal").GetComponent<Renderer>();
		var seen = Enumerable.Range(0, 20).Select(_ => { Game.Run("wait 1"); return decal.material?.name; }).ToList();
		int[] switches = { 4, 9, 14, 19 };
		// The material changes on every fifth frame, at 4, 9, 14 and 19, and after Decal4 it comes
		// back to Decal1.
		Assert.Equal(switches, Enumerable.Range(1, 19).Where(i => seen[i] != seen[i - 1]));
		Assert.Equal(new[] { "Decal2", "Decal3", "Decal4", "Decal1" }, switches.Select(i => seen[i]));
	}
}
