/*
 * Creates every object of the scene each time Engine.Load or a later level load runs Build, so
 * each load starts from fresh objects and fields. Make underlies every object: it registers, tags,
 * activates or hides, and parents it. Label adds a Text, Press adds a Button with its handlers,
 * Falling takes a prefab out of the scene, and Rock builds on Falling. The six canvases follow the
 * order of canvases and go to MainScript by index, and the host's show command reads the same
 * list.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code from its real classes and wires their fields as the Inspector
/// would. Audio clips and the image are blank placeholders.
/// </summary>
public static class Scene {
	/// <summary>
	/// Order matters: Build hands c[0] to c[5] to MainScript by index, and each name plus " Canvas"
	/// is the object name that Host.Show looks for.
	/// </summary>
	public static readonly string[] canvases = { "Main Menu", "Game", "Settings", "Leaderboards", "Game Over", "Store" };

	public static void Build () {
		GameObject controller = Make ("_GameController");
		MainScript main = controller.AddComponent<MainScript> ();
		xmlReader xml = controller.AddComponent<xmlReader> ();
		controller.AddComponent<AudioSource> ();
		// Because this collider is a trigger, a hit between this object and anything gives trigger
		// messages, not collisions.
		controller.AddComponent<Collider2D> ().isTrigger = true;
		// The file is read from the application's base directory. If it is missing,
		// File.ReadAllText throws and the build stops here.
		xml.dictionary = new TextAsset (File.ReadAllText (Path.Combine (System.AppContext.BaseDirectory, "Language.xml")));
		Clips (main);
		main.MyImage = new Texture2D ();
		main.flipTime = 0.3f;
		GameObject[] c = new GameObject[canvases.Length];
		for (int i = 0; i < c.Length; i++) {
			// Canvases start inactive, and activeInHierarchy makes everything parented under them
			// inactive too. Find and show therefore skip their controls until a canvas is switched
			// on.
			c[i] = Make (canvases[i] + " Canvas", null, "Untagged", false);
		}
		main.canvasMainMenu = c[0];
		main.canvasGame = c[1];
		main.canvasSettings = c[2];
		main.canvasLeaderboards = c[3];
		main.canvasGameOver = c[4];
		main.canvasStore = c[5];

		GameObject player = Make ("Player", null, "Player");
		player.transform.position = new Vector3 (0, 3);
		TapToFlipController flip = player.AddComponent<TapToFlipController> ();
		// The engine skips disabled scripts for Start, FixedUpdate and Update, so tapping does
		// nothing until something enables this one.
		flip.enabled = false;
		GroundChecker checker = player.AddComponent<GroundChecker> ();
		player.AddComponent<Rigidbody2D> ();
		player.AddComponent<Animator> ();
		player.AddComponent<AudioSource> ();
		player.AddComponent<SpriteRenderer> ();
		player.AddComponent<CircleCollider2D> ();
		checker.gameController = flip.gameController = controller;
		main.playerObject = player;
		Clips (checker);
		Clips (flip);
		flip.myTreasures = Make ("Treasures");
		flip.diamond = Make ("Diamond", flip.myTreasures, "Untagged", false);
		flip.gem = Make ("CarriedGem", flip.myTreasures, "Untagged", false);

		GameObject ground = Make ("Ground", null, "Ground");
		ground.transform.position = new Vector3 (0, -3.9f);
		ground.AddComponent<Ground> ();
		// A plain collider: "hit Player Ground" gives OnCollisionEnter2D to both objects. By
		// contrast, "hit Player Grab" gives trigger messages because Grab's collider is a trigger.
		ground.AddComponent<Collider2D> ();
		Make ("Grab", null, "Grab").AddComponent<Collider2D> ().isTrigger = true;
		Make ("Place", null, "Place").AddComponent<Collider2D> ().isTrigger = true;
		// AddComponent returns the wall script, so .gameObject is needed to put the trigger
		// collider on the same object.
		Make ("LeftWall", null, "Wall").AddComponent<LeftScreenWall> ().gameObject.AddComponent<Collider2D> ().isTrigger = true;
		Make ("RightWall", null, "Wall").AddComponent<RightScreenWall> ().gameObject.AddComponent<Collider2D> ().isTrigger = true;
		Make ("Main Camera", null, "MainCamera").AddComponent<Camera> ();

		// Falling prefabs are outside Engine.objects, so hit, click and show cannot name them.
		// Copies made by Instantiate appear as Gem(Clone) and so on.
		GameObject gem = Falling ("Gem", "Gem");
		gem.AddComponent<Gem> ();
		GameObject box = Falling ("Box", "Boxus");
		Clips (box.AddComponent<Boxus> ());
		flip.timeShifter = Falling ("TimeShifter", "TimeShifter");
		flip.nuke = Falling ("Nuke", "Nuke");
		flip.ghost = Falling ("Ghost", "Ghost");
		flip.life = Falling ("Life", "Life");
		flip.boxus = box;
		GameObject spawner = Make ("Spawner");
		spawner.transform.position = new Vector3 (0, 7);
		main.spawnObject = spawner;
		Spawn spawn = spawner.AddComponent<Spawn> ();
		// Spawn starts disabled like the flip controller, so nothing falls until it is enabled.
		spawn.enabled = false;
		spawn.minSpawnTime = 2;
		spawn.maxSpawnTime = 3;
		// Worked example: the spawner starts at x 0, so with magnitude 3 and the default speed of
		// 1 it sways between x -3 and 3, one full swing every 2π seconds of game time.
		SinMovement sway = spawner.AddComponent<SinMovement> ();
		sway.magnitude = 3;
		spawn.gem = gem;
		// Spawn gets the very prefab objects already given to the flip controller, not copies.
		spawn.timeShifter = flip.timeShifter;
		spawn.nuke = flip.nuke;
		spawn.ghost = flip.ghost;
		spawn.life = flip.life;
		spawn.rocksArray = new[] { Rock ("Rock", gem, 0.2f), Rock ("Rock2", gem, 0.3f) };

		main.uiLogoText = Make ("Logo");
		main.background = Make ("Background");
		main.background.AddComponent<AudioSource> ();
		// The Gems label sits under this inactive panel, so show does not list it until the panel
		// is switched on.
		main.uiGemsGameObject = Make ("GemsPanel", null, "Untagged", false);
		main.uiGems = Label ("Gems", main.uiGemsGameObject).gameObject;

		main.uiBestScores = Label ("Best Score", c[0]).gameObject;
		Press ("Play", c[0], main.StartGame);
		xml.settingsText = Press ("Settings", c[0], () => main.GUImenu ("Settings")).GetComponent<Text> ();
		GameObject store = Make ("Shop", c[5]);
		main.storeObj = store;
		Store shop = store.AddComponent<Store> ();
		Store2 lives = store.AddComponent<Store2> ();
		// Shared by the main menu Store button and the game-over store button. It switches to the
		// Store canvas first, then refreshes both store scripts.
		UnityAction openStore = () => { main.GUImenu ("Store"); shop.ShopInfoUpdate (); lives.UpdateShopInfo (); };
		xml.shopText = Press ("Store", c[0], openStore).GetComponent<Text> ();
		main.uiLeaderboardButton = Press ("Leaderboards", c[0], () => main.GUImenu ("Leaderboards")).gameObject;
		main.uiMegaGemDialog = Make ("MegaGemDialog", null, "Untagged", false);
		// Two handlers run in the order added: the dialog is shown before MegaGem is called.
		Button gift = Press ("Gift", c[0], () => main.uiMegaGemDialog.SetActive (true), main.MegaGem);
		main.uiGetPresentButton = gift.gameObject;
		main.uiGetPresentButtonText = gift.GetComponent<Text> ();
		main.megaGem = Press ("Mega Gem", main.uiMegaGemDialog, main.GetGemFromMegaGem).gameObject;
		main.megaGem.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
		main.megaGemTimerText = Label ("Mega Gem Timer", main.uiMegaGemDialog);
		xml.getLookText = Label ("Get Look", main.uiMegaGemDialog);
		xml.pressQuicklyText = Label ("Press Quickly", main.uiMegaGemDialog);

		main.uiScores = Label ("Score", c[1]).gameObject;
		xml.tapTipText = Label ("Tap Tip", c[1]);
		main.uiTapTiFlip = xml.tapTipText.gameObject;
		// One Text object goes to both xml.grabText and main.uiGrabTip; the place tip below
		// follows the same pattern.
		xml.grabText = main.uiGrabTip = Label ("Grab Tip", c[1]);
		flip.uiGrabTipText = main.uiGrabTip.gameObject;
		xml.placeText = main.uiPlaceTip = Label ("Place Tip", c[1]);
		flip.uiPlaceTipText = main.uiPlaceTip.gameObject;
		flip.uiLifes = Label ("Lives", c[1]).gameObject;
		flip.hudTimeShift = Make ("TimeShiftHud", c[1], "Untagged", false);
		flip.hudTimeShift.AddComponent<Image> ();
		flip.hudGhost = Make ("GhostHud", c[1], "Untagged", false);
		flip.hudGhost.AddComponent<Image> ();
		flip.uiFlash = Make ("Flash", c[1]);
		flip.uiFlash.AddComponent<Image> ().color = new Color (1, 1, 1, 0);
		main.uiPauseButton = Press ("Pause", c[1], main.SetPause).gameObject;
		main.uiPauseScreen = Make ("PauseScreen", c[1], "Untagged", false);
		Press ("Resume", main.uiPauseScreen, main.UnsetPause);
		flip.uiBoxus = Press ("Use Box", c[1], flip.SpawnBox).gameObject;

		xml.langText = Label ("Language", c[2]);
		Press ("English", c[2], () => main.changeLanguage (0));
		Press ("Russian", c[2], () => main.changeLanguage (1));
		main.uiToogleSound = Make ("Sound", c[2]);
		// The listener drops the new value and calls MuteSound on every change, whichever way the
		// toggle goes.
		main.uiToogleSound.AddComponent<Toggle> ().onValueChanged.AddListener (on => main.MuteSound ());
		// The Text goes on the toggle's own object, so show prints it as a control with (on) or
		// (off).
		xml.soundText = main.uiToogleSound.AddComponent<Text> ();
		Press ("Reset Stats", c[2], main.ResetAllStats);
		Press ("Settings Back", c[2], () => main.GUImenu ("Main Menu"));

		Press ("Show Leaderboard", c[3], main.OnShowLeaderboard);
		Press ("Leaderboards Back", c[3], () => main.GUImenu ("Main Menu"));

		main.uiRestartButton = Press ("Restart", c[4], main.RestartGame).gameObject;
		Press ("Menu", c[4], main.GoToMenu);
		main.uiShowAdButton = Press ("Show Ad", c[4], main.ShowAd).gameObject;
		main.uiShowAdButton.SetActive (false);
		xml.earnText = main.uiShowAdButton.GetComponent<Text> ();
		main.gameOverGoToStoreButton = Press ("Game Over Store", c[4], openStore).gameObject;
		main.gameOverGoToStoreButton.SetActive (false);

		shop.balanceText = Label ("Balance", store).gameObject;
		lives.balanceText = shop.balanceText.GetComponent<Text> ();
		shop.upgradeButton = Press ("Upgrade", store, shop.Upgrade).gameObject;
		shop.priceTag = Label ("Upgrade Price", store);
		shop.buyButton = Press ("Buy Box", store, shop.BuyBox).gameObject;
		shop.boxPriceTag = Label ("Box Price", store);
		shop.boxCounterText = Label ("Boxes", store);
		shop.boxPrice = new[] { 0, 10, 15, 20, 25 };
		shop.upgradePrice = new[] { 50, 100, 150, 200, 0 };
		xml.timeShiftDescriptionText = Label ("Time Shift Description", store);
		xml.bombDescriptionText = Label ("Bomb Description", store);
		xml.ghostDescriptionText = Label ("Ghost Description", store);
		xml.lifeDescriptionText = Label ("Life Description", store);
		shop.descriptions = new[] { xml.timeShiftDescriptionText.gameObject, xml.bombDescriptionText.gameObject, xml.ghostDescriptionText.gameObject, xml.lifeDescriptionText.gameObject };
		shop.unlocked = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			shop.unlocked[i] = Make ("Unlocked " + (i + 1), store);
		}
		xml.boxNameText = Label ("Box Name", store);
		xml.boxDescriptionText = Label ("Box Description", store);
		xml.mainBonusesTitleText = Label ("Main Bonuses", store);
		xml.extraBonusesTitleText = Label ("Extra Bonuses", store);
		xml.addBonusTipText = Label ("Add Bonus Tip", store);
		lives.priceLife = 30;
		lives.buyExtraLifeButton = Press ("Buy Life", store, lives.PurchaseExtraLife);
		xml.addBonusButtonText = lives.buyExtraLifeButton.GetComponent<Text> ();
		lives.buyExtraLifeText = Label ("Life Price", store);
		lives.lifeCounterText = Label ("Extra Lives", store);
		Press ("Store Back", c[5], main.GoToMenu);

		// Runner is a second object tagged Player, so a lookup of that tag returns both it and
		// Player. Player comes first because it was made first.
		GameObject runner = Make ("Runner", null, "Player");
		runner.AddComponent<PlayerMovement> ();
		runner.AddComponent<Rigidbody2D> ();
		runner.AddComponent<Animator> ();
		runner.AddComponent<AudioSource> ();
		runner.AddComponent<CircleCollider2D> ();
		Make ("Advertiser").AddComponent<MultipeerAdvertiser> ();
		Make ("Browser").AddComponent<MultipeerBrowser> ();
	}

	static GameObject Make (string name, GameObject parent = null, string tag = "Untagged", bool active = true) {
		// The GameObject constructor adds the object to Engine.objects, which is what makes it
		// part of the scene.
		GameObject obj = new GameObject (name);
		obj.tag = tag;
		obj.SetActive (active);
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	static Text Label (string name, GameObject parent) {
		return Make (name, parent).AddComponent<Text> ();
	}

	/// <summary>A button with its label and its onClick handlers.</summary>
	static Button Press (string name, GameObject parent, params UnityAction[] handlers) {
		// The Text starts empty, so show prints a button as its name in brackets until a script
		// sets the label. The onClick handlers run in array order.
		Button button = Label (name, parent).gameObject.AddComponent<Button> ();
		foreach (UnityAction handler in handlers) {
			button.onClick.AddListener (handler);
		}
		return button;
	}

	/// <summary>A prefab that falls: out of the scene, with a body and a trigger collider.</summary>
	static GameObject Falling (string name, string tag) {
		GameObject prefab = Make (name, null, tag);
		// Taking the prefab out of Engine.objects keeps it from getting Awake, Start or updates;
		// only the copies made by Instantiate are live.
		Engine.Prefab (prefab);
		prefab.AddComponent<Rigidbody2D> ();
		prefab.AddComponent<AudioSource> ();
		prefab.AddComponent<CircleCollider2D> ().isTrigger = true;
		return prefab;
	}

	static GameObject Rock (string name, GameObject gem, float gravityScale) {
		GameObject prefab = Falling (name, "Rock");
		Rock rock = prefab.AddComponent<Rock> ();
		rock.gem = gem;
		rock.gravityScale = gravityScale;
		Clips (rock);
		// When the rock's Animator has Breaked set true, its current state reads as Destroy.
		prefab.AddComponent<Animator> ().AddTransition ("Breaked", "Destroy");
		return prefab;
	}

	/// <summary>Gives each AudioClip field a blank placeholder.</summary>
	static void Clips (Component component) {
		// GetFields returns only public fields, so private AudioClip fields stay null. Each public
		// field gets its own new clip.
		foreach (FieldInfo field in component.GetType ().GetFields ()) {
			if (field.FieldType == typeof (AudioClip)) {
				field.SetValue (component, new AudioClip ());
			}
		}
	}
}
