/*
 * Xunit facts that check the numeric rules and edge branches the job tests rely on: the Roll
 * range, the hardness curve, the spawn mix, the order of grabs, box prizes, store limits, and the
 * gift and ad timers. They share Play's setup, so random draws start from seed 7. Some facts call
 * Menu or Start a second time, which reloads the scene so that prefs saved in between are read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and checks that the jobs rest on.</summary>
public class RuleTests : Play {
	[Fact]
	public void Roll_gives_one_to_its_range () {
		Start ();
		// Over 200 rolls, Roll(4) gives exactly the values 1 to 4, with none outside that range.
		Assert.Equal (new[] { 1, 2, 3, 4 }, Enumerable.Range (0, 200).Select (i => Main.Roll (4)).Distinct ().OrderBy (r => r));
	}

	[Fact]
	public void Hardness_grows_below_score_100_and_swings_from_100 () {
		Start ();
		// At score 0, hardness is 0.5; at score 15 it is about 1.770.
		Main.CalculateHardness ();
		Assert.Equal (0.5f, Main.Hardness);
		Main.Score = 15;
		Main.CalculateHardness ();
		Assert.Equal (1.770f, Main.Hardness, 3);
		Main.Score = 106;
		Main.CalculateHardness ();
		// At score 106 it swings as sin(2) / 2 + 3.25 ≈ 0.4546 + 3.25 ≈ 3.7046.
		Assert.Equal (Mathf.Sin (2) / 2 + 3.25f, Main.Hardness, 4);
	}

	[Fact]
	public void The_spawner_drops_mostly_rocks_some_power_ups_and_few_gems_faster_with_hardness () {
		Start ();
		// A hardness of 20 drops objects fast enough for more than 150 to appear in 1000 steps.
		Main.Hardness = 20;
		Run ("step 1000");
		string[] tags = Engine.objects.Select (o => o.tag).ToArray ();
		int rocks = tags.Count (t => t == "Rock"), gems = tags.Count (t => t == "Gem");
		int bonuses = tags.Count (t => new[] { "TimeShifter", "Nuke", "Ghost", "Life" }.Contains (t));
		int all = rocks + gems + bonuses;
		Assert.True (all > 150);
		// Integer percentages: power-ups make up 4 to 13 and gems 1 to 5, and rocks are the rest.
		Assert.InRange (100 * bonuses / all, 4, 13);
		Assert.InRange (100 * gems / all, 1, 5);
	}

	[Fact]
	public void Only_a_diamond_is_grabbed_until_the_score_passes_three_to_five () {
		Start ();
		// The first four grabs always yield a Diamond.
		for (int i = 0; i < 4; i++) {
			Run ("hit Player Grab");
			Assert.True (Find ("Diamond").activeSelf);
			Run ("hit Player Place");
		}
		bool gem = false;
		// After that, a CarriedGem must show up within 100 tries.
		for (int i = 0; i < 100 && !gem; i++) {
			Run ("hit Player Grab");
			gem = Find ("CarriedGem").activeSelf;
			Run ("hit Player Place");
		}
		Assert.True (gem);
	}

	[Fact]
	public void A_box_prize_depends_on_the_box_level () {
		SPlayerPrefs.SetInt ("BoxusLevel", 2);
		SPlayerPrefs.SetInt ("BoxusCounter", 99);
		Start ();
		// Over 20 boxes at level 2, only Nuke and TimeShifter appear.
		string[] prizes = Enumerable.Range (0, 20).Select (i => {
			Run ("click Use Box", "hit Player Box(Clone)");
			return Engine.objects.Last ().tag;
		}).Distinct ().OrderBy (t => t).ToArray ();
		Assert.Equal (new[] { "Nuke", "TimeShifter" }, prizes);
		// Start reloads at level 0; a used box then gives no prize and leaves no box behind.
		SPlayerPrefs.SetInt ("BoxusLevel", 0);
		Start ();
		Run ("click Use Box", "hit Player Box(Clone)");
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Boxus"));
		Assert.Empty (GameObject.FindGameObjectsWithTag ("TimeShifter"));
	}

	[Fact]
	public void Store_buttons_at_the_edges () {
		Menu ();
		Run ("click Store", "click Upgrade");
		// With no gems, Upgrade is disabled and the level stays at 0.
		Assert.False (Get<Button> ("Upgrade").interactable);
		Assert.Equal (0, SPlayerPrefs.GetInt ("BoxusLevel"));
		SPlayerPrefs.SetInt ("Gems", 3000);
		Menu ();
		// Four upgrades cost 500 in total and reach the top level, where Upgrade is hidden and the
		// boxes cost 25 each.
		Run ("click Store", "click Upgrade", "click Upgrade", "click Upgrade", "click Upgrade");
		Assert.Equal (4, SPlayerPrefs.GetInt ("BoxusLevel"));
		Assert.False (Find ("Upgrade").activeSelf);
		Assert.True (Find ("Unlocked 4").activeSelf);
		Assert.True (Get<Button> ("Buy Box").interactable);
		for (int i = 0; i < 99; i++) {
			Run ("click Buy Box");
		}
		// Buying stops at 99 boxes, leaving 3000 − 500 − 2475 = 25 gems.
		Assert.Equal (99, SPlayerPrefs.GetInt ("BoxusCounter"));
		Assert.False (Find ("Buy Box").activeSelf);
		Assert.Equal (3000 - 500 - 99 * 25, SPlayerPrefs.GetInt ("Gems"));
	}

	[Fact]
	public void A_life_is_not_sold_for_gems_already_spent_in_the_box_store () {
		SPlayerPrefs.SetInt ("Gems", 35);
		SPlayerPrefs.SetInt ("BoxusLevel", 1);
		Menu ();
		// The box costs 10, leaving 25 gems, which is short of a life's 30, so no life is bought.
		Run ("click Store", "click Buy Box", "click Buy Life");
		Assert.Equal (25, SPlayerPrefs.GetInt ("Gems"));
		Assert.Equal (0, SPlayerPrefs.GetInt ("ExtraLifes"));
	}

	[Fact]
	public void The_gift_interval_goes_back_to_300_past_54000_or_after_a_day_of_waiting () {
		SPlayerPrefs.SetInt ("NextGiftWillBeAt", now - 10);
		SPlayerPrefs.SetInt ("GiftTimeScale", 76800);
		Menu ();
		// An interval of 76800 is still used for this gift's delay, but the stored value goes back
		// to 300.
		Run ("click Gift", "step 600");
		Assert.Equal (300, SPlayerPrefs.GetInt ("GiftTimeScale"));
		Assert.InRange (SPlayerPrefs.GetInt ("NextGiftWillBeAt") - now, 76800, 76802);
		// A gift more than a day overdue resets the interval to 300 as soon as the scene boots.
		SPlayerPrefs.SetInt ("NextGiftWillBeAt", now - 86410);
		SPlayerPrefs.SetInt ("GiftTimeScale", 4800);
		Boot ("step 1");
		Assert.Equal (300, SPlayerPrefs.GetInt ("GiftTimeScale"));
	}

	[Fact]
	public void The_ad_button_waits_for_the_cooldown_and_an_unfinished_ad_pays_nothing () {
		// While the cooldown is still running, Game Over hides the Show Ad button.
		SPlayerPrefs.SetInt ("NextAdCanBeShown", now + 100);
		Start ();
		Die ();
		Assert.Equal ("Game Over", Canvas);
		Assert.False (Find ("Show Ad").activeSelf);
		SPlayerPrefs.SetInt ("NextAdCanBeShown", now - 1);
		// With a skipped ad, Restart is back at once and no gems are paid.
		Advertisement.result = ShowResult.Skipped;
		Start ();
		Die ();
		Run ("click Show Ad");
		Assert.True (Find ("Restart").activeSelf);
		Run ("step 40");
		Assert.Equal (0, SPlayerPrefs.GetInt ("Gems"));
	}
}
