/*
 * Xunit facts that each play the scene through Play's command strings (step, hit, click, tap,
 * leave, focus) and then check texts, active objects, component state and saved values. Each fact
 * begins from the state set up in Play's constructor: a fresh temporary prefs file, random seed 7,
 * English as the system language and finished ads. Values saved before Boot, Menu or Start are
 * read when the scene loads. Menu lands the player and steps 30, and Start then clicks Play. Drop,
 * Unbox and Die step or retry until the object they need appears, so step counts in later
 * assertions are counted from that point.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, played as a player plays it.</summary>
public class JobTests : Play {
	[Fact]
	public void Boot_reads_saved_values_and_opens_the_menu_half_a_second_after_landing () {
		// The values are saved before Boot because the scene only reads them when it loads.
		SPlayerPrefs.SetInt ("Gems", 7);
		SPlayerPrefs.SetInt ("BestScore", 3);
		// Boot steps 5, lands the player and steps 20 more; 20 steps after landing no canvas is
		// open yet.
		Boot ("step 5", "hit Player Ground", "step 20");
		Assert.True (Get<Animator> ("Player").GetBool ("Grounded"));
		Assert.Null (Canvas);
		// 10 more steps make 30 after landing, and by then the main menu is open.
		Run ("step 10");
		Assert.Equal ("Main Menu", Canvas);
		Assert.Equal ("7", Text ("Gems"));
		Assert.Equal ("Best: 3", Text ("Best Score"));
		Assert.Equal ("Grab", Text ("Grab Tip"));
		// At the menu the player faces left, with localScale.x at -1.
		Assert.Equal (-1, Find ("Player").transform.localScale.x);
	}

	[Fact]
	public void Language_follows_the_machine_until_a_language_button_is_pressed () {
		// This is set before Menu so the scene loads under Russian, overriding the English that
		// Play's constructor sets.
		Application.systemLanguage = SystemLanguage.Russian;
		Menu ();
		Assert.Equal ("Бери", Text ("Grab Tip"));
		Assert.Equal ("Настройки", Text ("Settings"));
		// Choosing English stores CurrentLanguage 0, and the menu comes back after the same
		// landing and 30 steps, now showing English texts.
		Run ("click Settings", "click English", "step 1", "hit Player Ground", "step 30");
		Assert.Equal (0, PlayerPrefs.GetInt ("CurrentLanguage"));
		Assert.Equal ("Grab", Text ("Grab Tip"));
		Assert.Equal ("Settings", Text ("Settings"));
	}

	[Fact]
	public void Play_starts_the_run_and_a_restarted_scene_starts_once_the_player_lands () {
		Menu ();
		Run ("click Play");
		Assert.Equal ("Game", Canvas);
		Assert.True (Get<TapToFlipController> ("Player").enabled);
		Assert.True (Get<Spawn> ("Spawner").enabled);
		Assert.False (Find ("Logo").activeSelf);
		// Die drops a rock onto the player and steps 30, which opens Game Over and its Restart
		// button.
		Die ();
		// Unlike the first boot, the restarted scene goes straight to the Game canvas once the
		// player lands.
		Run ("click Restart", "step 1", "hit Player Ground", "step 30");
		Assert.Equal ("Game", Canvas);
		Assert.True (Get<TapToFlipController> ("Player").enabled);
	}

	[Fact]
	public void A_tap_turns_the_runner_at_its_speed_but_not_while_paused () {
		Start ();
		// 6 × 4 / 3 = 8, 8 × 1920 / 1080 ≈ 14.222, and × √0.5 gives about 10.057; the runner
		// starts moving left at that speed.
		float speed = 6f * 4 / 3 * 1920 / 1080 * Mathf.Sqrt (0.5f);
		Assert.Equal (-speed, Get<Rigidbody2D> ("Player").velocity.x, 3);
		// A tap followed by 2 steps reverses the velocity to +10.057.
		Run ("tap", "step 2");
		Assert.Equal (speed, Get<Rigidbody2D> ("Player").velocity.x, 3);
		// While paused, a tap does not flip the player, so localScale.x stays at -1.
		Run ("click Pause", "tap", "step 1");
		Assert.Equal (-1, Find ("Player").transform.localScale.x);
	}

	[Fact]
	public void Rocks_break_on_the_ground_gems_vanish_and_what_falls_out_goes () {
		Start ();
		// The spawner's x is recorded first, so the test can see it move within one step of the
		// rock appearing.
		float x = Find ("Spawner").transform.position.x;
		GameObject rock = Drop ("Rock");
		Run ("step 1");
		Assert.NotEqual (x, Find ("Spawner").transform.position.x);
		// Hitting the ground disables the rock's collider at once, and the rock is gone one step
		// later.
		Run ("hit " + rock.name + " Ground");
		Assert.False (rock.GetComponent<CircleCollider2D> ().enabled);
		Run ("step 1");
		Assert.DoesNotContain (rock, Engine.objects);
		GameObject gem = Drop ("Gem");
		// A gem that lands stops falling, with gravityScale at 0, and is gone within 30 steps.
		Run ("hit " + gem.name + " Ground");
		Assert.Equal (0, gem.GetComponent<Rigidbody2D> ().gravityScale);
		Run ("step 30");
		Assert.DoesNotContain (gem, Engine.objects);
		rock = Drop ("Rock");
		// A contact with _GameController removes a rock but leaves the player in place.
		Run ("hit _GameController " + rock.name, "hit _GameController Player");
		Assert.DoesNotContain (rock, Engine.objects);
		Assert.Contains (Find ("Player"), Engine.objects);
	}

	[Fact]
	public void A_placed_diamond_scores_and_a_placed_gem_counts () {
		Start ();
		// Grab shows the carried Diamond. Place then scores 1, pushes Hardness above 1 and hides
		// the Diamond.
		Run ("hit Player Grab");
		Assert.True (Find ("Diamond").activeSelf);
		Run ("hit Player Place");
		Assert.Equal (1, Main.Score);
		Assert.True (Main.Hardness > 1);
		Assert.False (Find ("Diamond").activeSelf);
		// A dropped gem picked up by touch and then placed adds one to the gem count, not to the
		// score.
		Run ("hit Player " + Drop ("Gem").name, "hit Player Place");
		Assert.Equal (1, Main.gems);
	}

	[Fact]
	public void A_rock_costs_a_life_and_the_last_life_ends_the_game () {
		// One bought life gives a lives display of "x 2" at the start of the run.
		SPlayerPrefs.SetInt ("ExtraLifes", 1);
		SPlayerPrefs.SetInt ("Gems", 30);
		Start ();
		Assert.Equal ("x 2", Text ("Lives"));
		// Grab, place and grab again: the score becomes 1 and a Diamond is carried when the rock
		// hits.
		Run ("hit Player Grab", "hit Player Place", "hit Player Grab");
		string rock = Drop ("Rock").name;
		// The first hit costs a life (x 2 → x 1) and the carried Diamond is lost.
		Run ("hit Player " + rock);
		Assert.Equal ("x 1", Text ("Lives"));
		Assert.False (Find ("Diamond").activeSelf);
		// A second hit straight after the first costs nothing.
		Run ("hit Player " + rock);
		Assert.Equal ("x 1", Text ("Lives"));
		// After 50 steps the same rock can hit again, and it kills on the last life: the player is
		// dead, BestScore becomes 1 and the spawner stops.
		Run ("step 50", "hit Player " + rock);
		Assert.True (Get<TapToFlipController> ("Player").isDead);
		Assert.Equal (1, SPlayerPrefs.GetInt ("BestScore"));
		Assert.False (Get<Spawn> ("Spawner").enabled);
		// Game Over appears between 20 and 30 steps after death.
		Run ("step 20");
		Assert.Equal ("Game", Canvas);
		Run ("step 10");
		Assert.Equal ("Game Over", Canvas);
		Assert.True (Find ("Game Over Store").activeSelf);
	}

	[Fact]
	public void Power_ups_slow_time_clear_the_sky_let_rocks_pass_and_add_a_life () {
		// Level 4 with 99 saved boxes lets Unbox keep drawing until any of the four power-ups
		// turns up.
		SPlayerPrefs.SetInt ("BoxusLevel", 4);
		SPlayerPrefs.SetInt ("BoxusCounter", 99);
		Start ();
		// TimeShifter halves both time and audio pitch; its HUD has faded to alpha 0 after 180
		// steps.
		Run ("hit Player " + Unbox ("TimeShifter").name, "step 1");
		Assert.Equal (0.5f, Time.timeScale);
		Assert.Equal (0.5f, Get<AudioSource> ("Player").pitch);
		Assert.True (Find ("TimeShiftHud").activeSelf);
		Run ("step 180");
		Assert.Equal (0, Get<Image> ("TimeShiftHud").color.a);
		Drop ("Rock");
		// Nuke sets time back to 1, removes every Rock-tagged object and shows a flash.
		Run ("hit Player " + Unbox ("Nuke").name);
		Assert.Equal (1f, Time.timeScale);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Rock"));
		Assert.True (Get<Image> ("Flash").color.a > 0);
		Run ("hit Player " + Unbox ("Life").name);
		Assert.Equal ("x 2", Text ("Lives"));
		Run ("hit Player " + Unbox ("Ghost").name, "step 1");
		Assert.Equal (0.5f, Get<SpriteRenderer> ("Player").color.a);
		// The Ghost doubles the run speed to about 2 × 10.057 ≈ 20.11, whichever way the runner
		// faces.
		Assert.Equal (2 * 6f * 4 / 3 * 1920 / 1080 * Mathf.Sqrt (0.5f), Mathf.Abs (Get<Rigidbody2D> ("Player").velocity.x), 3);
		// While Ghost is active, a rock hit leaves the lives at x 2; after 250 more steps the
		// player is fully opaque again.
		Run ("hit Player " + Drop ("Rock").name);
		Assert.Equal ("x 2", Text ("Lives"));
		Run ("step 250");
		Assert.Equal (1f, Get<SpriteRenderer> ("Player").color.a);
	}

	[Fact]
	public void A_used_box_falls_one_at_a_time_lands_and_gives_its_prize () {
		SPlayerPrefs.SetInt ("BoxusLevel", 1);
		SPlayerPrefs.SetInt ("BoxusCounter", 2);
		Start ();
		// With 2 boxes saved, two quick clicks drop only one box, and the count falls from 2 to 1.
		Run ("click Use Box", "click Use Box");
		Assert.Single (GameObject.FindGameObjectsWithTag ("Boxus"));
		Assert.Equal (1, SPlayerPrefs.GetInt ("BoxusCounter"));
		// The box stops falling on the ground. Touching it removes it, and the newest object is
		// the level-1 prize, TimeShifter.
		Run ("hit Box(Clone) Ground");
		Assert.Equal (0, Get<Rigidbody2D> ("Box(Clone)").gravityScale);
		Run ("hit Player Box(Clone)");
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Boxus"));
		Assert.Equal ("TimeShifter(Clone)", Engine.objects.Last ().name);
	}

	[Fact]
	public void The_box_store_sells_upgrades_and_boxes_for_gems () {
		// At level 0 with 100 gems: upgrade costs 50, Buy Box is hidden and the Time Shift text is
		// shown.
		SPlayerPrefs.SetInt ("Gems", 100);
		Menu ();
		Run ("click Store");
		Assert.Equal ("Store", Canvas);
		Assert.Equal ("100", Text ("Balance"));
		Assert.Equal ("50", Text ("Upgrade Price"));
		Assert.False (Find ("Buy Box").activeSelf);
		Assert.True (Find ("Time Shift Description").activeSelf);
		// The upgrade leaves 50 gems, reaches level 1 and swaps in the Bomb text. A box then costs
		// 10, leaving 40.
		Run ("click Upgrade");
		Assert.Equal (1, SPlayerPrefs.GetInt ("BoxusLevel"));
		Assert.Equal ("50", Text ("Balance"));
		Assert.True (Find ("Unlocked 1").activeSelf);
		Assert.True (Find ("Bomb Description").activeSelf);
		Assert.False (Find ("Time Shift Description").activeSelf);
		Run ("click Buy Box");
		Assert.Equal ("1", Text ("Boxes"));
		Assert.Equal (40, SPlayerPrefs.GetInt ("Gems"));
	}

	[Fact]
	public void A_bought_life_is_spent_on_the_next_run () {
		SPlayerPrefs.SetInt ("Gems", 100);
		Menu ();
		// A life costs 30 (100 → 70). It is held as ExtraLifes until the next Play uses it up,
		// giving "x 2".
		Run ("click Store", "click Buy Life");
		Assert.Equal (70, SPlayerPrefs.GetInt ("Gems"));
		Assert.Equal ("1", Text ("Extra Lives"));
		Run ("click Store Back", "step 1", "hit Player Ground", "step 30", "click Play", "step 1");
		Assert.Equal ("x 2", Text ("Lives"));
		Assert.Equal (0, SPlayerPrefs.GetInt ("ExtraLifes"));
	}

	[Fact]
	public void A_finished_ad_pays_25_gems_and_starts_a_cooldown () {
		// A time one second ago means the ad cooldown has already passed.
		SPlayerPrefs.SetInt ("NextAdCanBeShown", now - 1);
		Start ();
		Die ();
		// Restart stays hidden while the ad plays and is back 40 steps later.
		Run ("click Show Ad");
		Assert.False (Find ("Restart").activeSelf);
		Run ("step 40");
		Assert.Equal (25, SPlayerPrefs.GetInt ("Gems"));
		Assert.True (Find ("Restart").activeSelf);
		Assert.False (Find ("Show Ad").activeSelf);
		// The reward is 25 gems, and the next ad is allowed no sooner than 300 seconds from now.
		Assert.True (SPlayerPrefs.GetInt ("NextAdCanBeShown") >= now + 300);
	}

	[Fact]
	public void The_gift_runs_the_mega_gem_then_saves_its_gems_and_sets_the_next_gift () {
		// The gift became due 10 seconds ago, with an interval of 300.
		SPlayerPrefs.SetInt ("NextGiftWillBeAt", now - 10);
		SPlayerPrefs.SetInt ("GiftTimeScale", 300);
		Menu ();
		Assert.True (Get<Button> ("Gift").interactable);
		Assert.Equal ("Gift", Text ("Gift"));
		// Two clicks give 2 gems and shrink the gem from 1.5 to 1.5 × 0.98² ≈ 1.4406. It is still
		// shown 270 steps in.
		Run ("click Gift", "click Mega Gem", "click Mega Gem", "step 270");
		Assert.True (Find ("Mega Gem").activeSelf);
		Assert.Equal (2, Main.gems);
		Assert.Equal (1.5f * 0.98f * 0.98f, Find ("Mega Gem").transform.localScale.x, 4);
		// By 600 steps in total the gift has ended. Its 2 gems are saved, the interval doubles
		// from 300 to 600, and the next gift is due 300 to 302 seconds from now, using the old
		// interval.
		Run ("step 330");
		Assert.Equal ("Game Over", Canvas);
		Assert.False (Find ("MegaGemDialog").activeSelf);
		Assert.Equal (2, SPlayerPrefs.GetInt ("Gems"));
		Assert.Equal (600, SPlayerPrefs.GetInt ("GiftTimeScale"));
		Assert.InRange (SPlayerPrefs.GetInt ("NextGiftWillBeAt") - now, 300, 302);
		Assert.False (Get<Button> ("Gift").interactable);
		Assert.StartsWith ("Next gift in 00:0", Text ("Gift"));
	}

	[Fact]
	public void Pause_and_regained_focus_stop_time_and_resume_restores_it () {
		Start ();
		Run ("click Pause");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Find ("PauseScreen").activeSelf);
		Run ("click Resume");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Find ("PauseScreen").activeSelf);
		// Regaining focus pauses just as the Pause button does.
		Run ("focus");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Find ("PauseScreen").activeSelf);
	}

	[Fact]
	public void The_sound_toggle_is_stored_and_shown_at_the_next_launch () {
		Menu ();
		// Turning sound off stores SoundIsOff 1; after a fresh Boot, the toggle shows that stored
		// state.
		Run ("click Settings", "click Sound");
		Assert.Equal (1, SPlayerPrefs.GetInt ("SoundIsOff"));
		Boot ("step 1");
		Assert.True (Get<Toggle> ("Sound").isOn);
		Assert.Equal (1, SPlayerPrefs.GetInt ("SoundIsOff"));
	}

	[Fact]
	public void Each_menu_shows_its_canvas_and_reset_clears_all_saved_values () {
		SPlayerPrefs.SetInt ("Gems", 50);
		Menu ();
		// Each pair is a button to click and the canvas expected after it.
		foreach (string[] pair in new[] { new[] { "Settings", "Settings" }, new[] { "Settings Back", "Main Menu" },
			new[] { "Leaderboards", "Leaderboards" }, new[] { "Leaderboards Back", "Main Menu" }, new[] { "Store", "Store" } }) {
			Run ("click " + pair[0]);
			Assert.Equal (pair[1], Canvas);
		}
		// Store Back reloads the scene as a fresh start, so no canvas is open and itIsRestart is
		// false.
		Run ("click Store Back", "step 1");
		Assert.Null (Canvas);
		Assert.False (MainScript.itIsRestart);
		// Reset Stats deletes the saved keys, and the gem count reads 0 one step later.
		Run ("hit Player Ground", "step 30", "click Settings", "click Reset Stats", "step 1");
		Assert.False (PlayerPrefs.HasKey ("Gems"));
		Run ("step 1");
		Assert.Equal (0, Main.gems);
	}

	[Fact]
	public void The_best_score_is_posted_at_game_over_and_shown_on_the_leaderboard () {
		SPlayerPrefs.SetInt ("BestScore", 42);
		Start ();
		Die ();
		// Run returns everything printed since the fact began, boot output included.
		string printed = Run ("click Menu", "step 1", "hit Player Ground", "step 30", "click Leaderboards", "click Show Leaderboard");
		Assert.Contains ("Signed in: True", printed);
		Assert.Contains ("Score posted: True", printed);
		Assert.Matches (@"Leaderboard \S+: 42", printed);
	}

	[Fact]
	public void The_walls_stay_16_pixels_beyond_the_screen_edges () {
		Boot ("step 1");
		// 5 × 1920 / 1080 ≈ 8.889, and × 61 / 60 ≈ 9.037 for each wall's x. The expected height
		// scale is (2 × 2200 / 1080 − 1) × 5 ≈ 15.37.
		float half = 5f * 1920 / 1080 * 61 / 60;
		Assert.Equal (-half, Find ("LeftWall").transform.position.x, 3);
		Assert.Equal (half, Find ("RightWall").transform.position.x, 3);
		Assert.Equal ((2f * 2200 / 1080 - 1) * 5, Find ("LeftWall").transform.localScale.y, 3);
	}

	[Fact]
	public void The_second_runner_turns_on_clicks_and_walls_and_a_rock_reloads_the_level () {
		Start ();
		GameObject runner = Find ("Runner");
		Run ("tap", "step 1");
		Assert.Equal (-1, runner.transform.localScale.x);
		// While touching LeftWall, a tap turns the runner to +1; after leaving the wall, a tap
		// turns it back to -1.
		Run ("hit Runner LeftWall", "tap", "step 1");
		Assert.Equal (1, runner.transform.localScale.x);
		Run ("leave Runner LeftWall", "tap", "step 1");
		Assert.Equal (-1, runner.transform.localScale.x);
		// A rock hit on the second runner reloads the level; the runner is still present after 98
		// steps and gone by 101.
		Run ("hit Runner " + Drop ("Rock").name, "step 98");
		Assert.Contains (runner, Engine.objects);
		Run ("step 3");
		Assert.DoesNotContain (runner, Engine.objects);
	}

	[Fact]
	public void The_browser_finds_the_advertiser_of_its_service_type () {
		// The browser must report an advertiser with the same device name and the u3dxt-peer
		// service type.
		string printed = Boot ("step 1");
		Assert.Contains ("Browser " + SystemInfo.deviceName + " found " + SystemInfo.deviceName + " (u3dxt-peer)", printed);
	}
}
