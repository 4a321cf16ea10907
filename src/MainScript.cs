/*
 * Central game controller: Start loads gems, best score, the sound flag and the gift and ad timers
 * from SPlayerPrefs, FixedUpdate refreshes UI text and timers, and GUImenu swaps canvases. Play
 * begins when GroundChecker calls ReadyToStart, which either starts the menu flip loop or, on a
 * restart, lets FixedUpdate call StartGame. GameOver saves progress and stops the spawner, and
 * restarting reloads the scene. Gift and ad timers are stored as whole seconds since a fixed
 * epoch.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MainScript : MonoBehaviour {
	/// <summary>
	/// Static, so it survives Application.LoadLevel; RestartGame sets it and GoToMenu clears it
	/// before reloading.
	/// </summary>
	public static bool itIsRestart=false;
	string leaderBoardID="hellrain_best_score";
	public bool adTestMode;
	public GameObject playerObject, spawnObject;
	public GameObject uiLogoText, uiScores, uiBestScores, uiTapTiFlip,
		uiGems, uiGemsGameObject, background, uiShowAdButton, uiToogleSound,
		uiPauseScreen, uiPauseButton, uiShareButton, megaGem,
		uiGetPresentButton, uiMegaGemDialog, uiLeaderboardButton;
	public Text uiPlaceTip, uiGrabTip, megaGemTimerText, uiGetPresentButtonText;
	public GameObject canvasLeaderboards, canvasMainMenu, canvasGame,
		canvasSettings, canvasGameOver, canvasStore;

	public bool CanGetGift;
	/// <summary>
	/// Each Rock and Gem reads this once in its Start and multiplies its speed and gravity by it.
	/// </summary>
	public float Hardness = 1;
	AudioSource myAudioSource;
	public Texture2D MyImage;
	public AudioClip backgroundMusic, gameStart, adRewardSound;
	bool readyToStart;
	public float flipTime;
	public int Score,
		gems,
		bestScore;
	public GameObject gameOverGoToStoreButton;
	public GameObject storeObj;
	float timeScaleWas, megaGemTimer;
	public GameObject uiRestartButton;
	void Awake(){
		Application.targetFrameRate = 60;
		if (Advertisement.isSupported) { 
			Advertisement.allowPrecache = true; 
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", adTestMode); 
		}

	}

	void Start () {
		OnLogin ();
		// Overrides the field default of 1; anything spawned before CalculateHardness runs falls at
		// half speed.
		Hardness = 0.5f;

		if (SPlayerPrefs.GetInt ("SoundIsOff") == 1) {
			uiToogleSound.GetComponent<Toggle>().isOn = true;
			MuteSound ();
		} else {
			uiToogleSound.GetComponent<Toggle>().isOn = false;
		}
		readyToStart = false;
		myAudioSource = GetComponent<AudioSource> ();
		if (!SPlayerPrefs.HasKey ("Gems")) {
			SPlayerPrefs.SetInt ("Gems",0); 
		} else {
			gems=SPlayerPrefs.GetInt ("Gems");
		}

		if (!SPlayerPrefs.HasKey ("BestScore")) {
			SPlayerPrefs.SetInt ("BestScore", 0); 
		} else {
			bestScore = SPlayerPrefs.GetInt ("BestScore");
		}
		Score = 0;
		gems = SPlayerPrefs.GetInt ("Gems");

		// On a restart the player is placed at a fixed position instead of its scene position.
		if (itIsRestart) {
			playerObject.transform.position = new Vector2 (0, -3.4f);
		}


		if (!SPlayerPrefs.HasKey ("NextAdCanBeShown")) {
			// On first launch the first ad is scheduled 30 to 119 seconds from now, because the
			// integer Random.Range excludes its upper bound.
			SPlayerPrefs.SetInt ("NextAdCanBeShown",(int)(System.DateTime.UtcNow-new System.DateTime(2015,1,1)).TotalSeconds+Random.Range(30,120));
		}
		if (SPlayerPrefs.HasKey ("NextGiftWillBeAt")) {
			// If the gift timer is more than a day (86400 seconds) overdue, the gift interval
			// resets to 300 seconds. With no timer saved, the first gift is available almost at
			// once.
			if(SPlayerPrefs.GetInt ("NextGiftWillBeAt")+86400<(int)(System.DateTime.UtcNow-new System.DateTime(2015,1,1)).TotalSeconds){

				SPlayerPrefs.SetInt ("GiftTimeScale",300);
			}
		} else {
			SPlayerPrefs.SetInt ("GiftTimeScale",300);
			SPlayerPrefs.SetInt ("NextGiftWillBeAt",(int)(System.DateTime.UtcNow-new System.DateTime(2015,1,1)).TotalSeconds);
		}
	}
		
	void FixedUpdate () {


		if (bestScore.ToString () != uiBestScores.GetComponent<Text> ().text) {
			uiBestScores.GetComponent<Text> ().text =GetComponent<xmlReader>().Top+ bestScore.ToString ();
		}
		// The music pitch follows Time.timeScale, so slowed time lowers the pitch.
		myAudioSource.pitch = Time.timeScale;
		if (playerObject.GetComponent<TapToFlipController> ().enabled) {
			if (uiScores.GetComponent<Text> ().text != Score.ToString ()) {
				uiScores.GetComponent<Text> ().text = Score.ToString ();
			}
		}
		if (uiGems.GetComponent<Text> ().text != gems.ToString ()) {
			uiGems.GetComponent<Text> ().text = gems.ToString ();
		}
		// A restart skips the menu: once GroundChecker reports ready, the game starts on the next
		// physics step.
		if (itIsRestart && readyToStart ) {
			StartGame ();
			readyToStart = false;
		}

		// After five points the three tips fade by 0.01 alpha per physics step, which takes 100
		// steps from full opacity.
		if (Score > 4) {
			if (uiTapTiFlip.GetComponent<Text> ().color.a > 0 ||
				uiPlaceTip.color.a > 0 ||
				uiGrabTip.color.a > 0 ) {
				uiTapTiFlip.GetComponent<Text> ().color -= new Color (0f, 0f, 0f, 0.01f);
				uiPlaceTip.color -= new Color (0f, 0f, 0f, 0.01f);
				uiGrabTip.color -= new Color (0f, 0f, 0f, 0.01f);
				}
		}

		// The gift button is always shown. It becomes clickable once the stored gift time has
		// passed; until then it shows the remaining wait.
		if (SPlayerPrefs.GetInt ("NextGiftWillBeAt")< (int)(System.DateTime.UtcNow - new System.DateTime (2015, 1, 1)).TotalSeconds) {
			uiGetPresentButton.SetActive (true);
			uiGetPresentButton.GetComponent<Button> ().interactable = true;
			uiGetPresentButtonText.text = GetComponent<xmlReader> ().Gift;
		} else {
			uiGetPresentButton.SetActive (true);
			uiGetPresentButton.GetComponent<Button> ().interactable = false;
			int TimeDiff;

			TimeDiff =  SPlayerPrefs.GetInt ("NextGiftWillBeAt")-(int)(System.DateTime.UtcNow-new System.DateTime(2015,1,1)).TotalSeconds;
			// Adding 59 rounds the wait up to the next minute: 3700 seconds becomes 3759, which
			// shows as 01:02.
			uiGetPresentButtonText.text = GetComponent<xmlReader> ().NextGift+((TimeDiff+59)/3600).ToString ("00") +":"+((TimeDiff+59) % 3600 / 60).ToString ("00");
		}
		float diff=megaGemTimer-Time.time;
		if (diff > 0) {
			// Shows the whole seconds and hundredths of mega gem time left; for example, 7.456
			// shows as 07:45.
			megaGemTimerText.text = ((int)diff).ToString ("00") + ":" + ((int)((diff * 100) % 100)).ToString ("00");
		} else {
			megaGemTimerText.text = "00:00";
		}
	}

	public void OnLogin() 
	{
		LeaderboardManager.AuthenticateToGameCenter();

	}
	
	public void OnShowLeaderboard()
	{
		LeaderboardManager.ShowLeaderboard ();
	}
	
	public void OnPostScore(int localScoreValue) 
	{
		LeaderboardManager.ReportScore(localScoreValue, leaderBoardID);
	}

	public void changeLanguage(int lang){
		PlayerPrefs.SetInt ("CurrentLanguage", lang);
		Debug.Log (lang);
		// Writes to PlayerPrefs, not SPlayerPrefs, and then reloads the scene as a restart.
		RestartGame ();
	}

	public void CalculateHardness(){
		// A score of zero keeps the current Hardness. Below 100, integer division makes
		// (Score+5)/10 step every ten points: Score 15 gives sqrt(2 + 1.133) ≈ 1.77. From 100 up,
		// (Score-100)/3 is also an integer, so Hardness stays within 2.75 to 3.75; Score 106 gives
		// sin(2)/2 + 3.25 ≈ 3.70.
		if (Score > 0) {
			if (Score < 100) {
				Hardness = Mathf.Sqrt (((Score + 5)/10)+(Mathf.Sqrt(Mathf.Sqrt (Mathf.Sin (Score)+1))));
			} else {
				Hardness = Mathf.Sin ((Score-100) / 3) / 2 + 3.25f;
			}
		}
		Debug.Log (Hardness);
	}
	public void SetPause(){
		// SetPause saves the time scale that UnsetPause restores, so the two calls must alternate.
		timeScaleWas = Time.timeScale;
		uiPauseScreen.SetActive (true);
		uiPauseButton.SetActive (false);
		Time.timeScale = 0;
		myAudioSource.Pause ();
	}
	public void UnsetPause(){
		Time.timeScale = timeScaleWas;
		uiPauseScreen.SetActive (false);
		uiPauseButton.SetActive (true);
		myAudioSource.UnPause ();
	}
	public void ReadyToStart(){
		// If the player is dead, the scene reloads as a restart.
		if (playerObject.GetComponent<TapToFlipController> ().isDead) {
			RestartGame ();
		}
		readyToStart = true;
		uiGemsGameObject.SetActive (true);
		GUImenu ("Main Menu");
		// Only a fresh launch plays the start sound and begins the flip loop; a restart is started
		// by FixedUpdate instead.
		if (!itIsRestart) {
			MusicFlip ();
			myAudioSource.PlayOneShot (gameStart);
		}
	}
	public void ShowAd(){
		uiRestartButton.SetActive (false);
		ShowOptions options = new ShowOptions (); 
		options.pause = true; 
		// Only a finished ad pays out: the reward follows 0.7 seconds later, the ad button hides
		// and the next ad waits 300 to 419 seconds. Any other result brings back the restart
		// button.
		options.resultCallback = (result) => { 
			if(result.ToString() == "Finished") {
				Invoke("GiveReward",0.7f);
				myAudioSource.PlayOneShot(adRewardSound);
				uiShowAdButton.SetActive (false);
				SPlayerPrefs.SetInt ("NextAdCanBeShown",(int)(System.DateTime.UtcNow-new System.DateTime(2015,1,1)).TotalSeconds+Random.Range(300,420));
			}else{
				uiRestartButton.SetActive (true);
			}
		};
		Advertisement.Show (null, options);
	}

	public void MuteSound(){
		// Toggles the stored flag between 0 and 1; a missing key reads as 0 and becomes 1.
		if (SPlayerPrefs.GetInt ("SoundIsOff") == 1) {
			SPlayerPrefs.SetInt ("SoundIsOff", 0);
		} else {
			SPlayerPrefs.SetInt ("SoundIsOff", 1);
		}
	}

	public void GiveReward(){
		gems += 25;
		uiRestartButton.SetActive (true);
		SPlayerPrefs.SetInt ("Gems", gems);
		if (SPlayerPrefs.GetInt ("Gems") >= storeObj.GetComponent<Store2> ().priceLife) {
			gameOverGoToStoreButton.SetActive (true);
		}
	}

	public void MegaGem(){
		// The bonus lasts 5.5 to 9.5 seconds and megaGemTimer holds its end time for the countdown
		// text. StopMegaGem then hides the gem, and ExitMegaGem runs two seconds later.
		float megaGemTime = Random.Range (5.5f, 9.5f);
		Invoke ("StopMegaGem", megaGemTime);
		megaGemTimer = Time.time + megaGemTime;
	}

	void StopMegaGem (){
		megaGem.SetActive (false);
		Invoke ("ExitMegaGem", 2f);
	}

	void ExitMegaGem(){
		if (gems != SPlayerPrefs.GetInt ("Gems")) {
			SPlayerPrefs.SetInt ("Gems", gems);
		}

		// The wait before the next gift uses the interval read here, while the stored interval
		// doubles for the next gift: 300, 600, 1200 and so on up to 76800. Because 76800 exceeds
		// 300*180 = 54000, the following exit resets the interval to 300.
		int giftTimeScale=SPlayerPrefs.GetInt ("GiftTimeScale");
		if (giftTimeScale > 300 * 180) {
			SPlayerPrefs.SetInt ("GiftTimeScale", 300);
		} else {
			SPlayerPrefs.SetInt ("GiftTimeScale", giftTimeScale*2);
		}
		SPlayerPrefs.SetInt ("NextGiftWillBeAt", (int)(System.DateTime.UtcNow - new System.DateTime (2015, 1, 1)).TotalSeconds + giftTimeScale);
		uiMegaGemDialog.SetActive (false);
		GUImenu ("Game Over");
		if (SPlayerPrefs.GetInt ("Gems") >= storeObj.GetComponent<Store2> ().priceLife) {
			gameOverGoToStoreButton.SetActive (true);
		}
		// Restores the size that GetGemFromMegaGem shrinks by 2 percent per gem.
		megaGem.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
	}
	public void GetGemFromMegaGem(){
		gems++;
		megaGem.transform.localScale *= 0.98f;
	}

	public void GameOver(){
		// The game-over screen appears half a second after the saving and spawner shutdown below.
		Invoke ("GameOverDelay", 0.5f);
		if (Score >bestScore) {
			SPlayerPrefs.SetInt ("BestScore", Score);
		}
		if (gems != SPlayerPrefs.GetInt ("Gems")) {
			SPlayerPrefs.SetInt ("Gems", gems);
		}
		if (bestScore != SPlayerPrefs.GetInt ("BestScore")) {
			bestScore = SPlayerPrefs.GetInt ("BestScore");
		}
		// Posts the best score, not the score of the current run.
		OnPostScore (bestScore);
		spawnObject.GetComponent<Spawn> ().enabled = false;
		spawnObject.GetComponent<SinMovement> ().enabled = false;
		// Disabling Spawn does not stop its pending invokes, so SpawnObj is cancelled explicitly.
		spawnObject.GetComponent<Spawn> ().CancelInvoke ("SpawnObj");
	}
	void GameOverDelay(){
		GUImenu ("Game Over");
	}
	public void ResetAllStats(){
		SPlayerPrefs.DeleteAll ();
		PlayerPrefs.DeleteAll ();
		Application.LoadLevel(Application.loadedLevel);
	}
	public void GoToMenu(){
		itIsRestart = false;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void RestartGame(){
		itIsRestart=true;
		Application.LoadLevel (Application.loadedLevel);
	}
	void MusicFlip(){
		// Flips the player now and again after one and two flipTime intervals, then repeats every
		// four intervals until StartGame cancels both invokes.
		Flip ();
		Invoke ("Flip", flipTime);
		Invoke ("Flip", 2 * flipTime);
		Invoke ("MusicFlip", 4 * flipTime);
	}
		
	public void StartGame(){
		if (readyToStart) {
			Advertisement.allowPrecache = true; 
			if(!Advertisement.isInitialized) {
				Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", adTestMode); 
			}
			uiTapTiFlip.SetActive (true);
			playerObject.GetComponent<TapToFlipController> ().enabled = true;
			spawnObject.GetComponent<Spawn> ().enabled = true;
			readyToStart = false;
			uiLogoText.SetActive (false);
			background.GetComponent<AudioSource> ().Play ();
			CancelInvoke ("MusicFlip");
			CancelInvoke ("Flip");
			GUImenu ("Game");
		}

	}
	public void RefreshGemsValue(){
		gems = SPlayerPrefs.GetInt ("Gems");
	}
	public void GUImenu(string state){
		// Activates one canvas and hides the other five; an unknown state string changes nothing.
		// Main Menu and Game also reload gems from storage.
		switch (state) {
		case "Main Menu":
			RefreshGemsValue ();
			canvasMainMenu.SetActive (true);
			canvasLeaderboards.SetActive (false);
			canvasGame.SetActive (false);
			canvasSettings.SetActive (false);
			canvasGameOver.SetActive (false);
			canvasStore.SetActive (false);
			break;
		case "Settings":
			canvasMainMenu.SetActive (false);
			canvasLeaderboards.SetActive (false);
			canvasGame.SetActive (false);
			canvasSettings.SetActive (true);
			canvasGameOver.SetActive (false);
			canvasStore.SetActive (false);
			break;
		case "Leaderboards":
			canvasMainMenu.SetActive (false);
			canvasLeaderboards.SetActive (true);
			canvasGame.SetActive (false);
			canvasSettings.SetActive (false);
			canvasGameOver.SetActive (false);
			canvasStore.SetActive (false);
			break;
		case "Game":
			RefreshGemsValue ();
			canvasMainMenu.SetActive (false);
			canvasLeaderboards.SetActive (false);
			canvasGame.SetActive (true);
			canvasSettings.SetActive (false);
			canvasGameOver.SetActive (false);
			canvasStore.SetActive (false);
			break;
		case "Game Over":
			if (SPlayerPrefs.GetInt ("Gems") >= storeObj.GetComponent<Store2> ().priceLife) {
				gameOverGoToStoreButton.SetActive (true);
			}
			// The ad button appears when an ad is ready and the cooldown has passed. It hides when
			// no ad is ready or the cooldown is still running.
			if (Advertisement.isReady () && !uiShowAdButton.activeSelf) {
				if (SPlayerPrefs.GetInt ("NextAdCanBeShown") <= (int)(System.DateTime.UtcNow-new System.DateTime(2015,1,1)).TotalSeconds) {
					uiShowAdButton.SetActive (true);
				}
			} else {
				if ((!Advertisement.isReady ()&& uiShowAdButton.activeSelf)||SPlayerPrefs.GetInt ("NextAdCanBeShown")>(int)(System.DateTime.UtcNow-new System.DateTime(2015,1,1)).TotalSeconds) {
					uiShowAdButton.SetActive (false);
				}
			}
			canvasMainMenu.SetActive (false);
			canvasLeaderboards.SetActive (false);
			canvasGame.SetActive (false);
			canvasSettings.SetActive (false);
			canvasGameOver.SetActive (true);
			canvasStore.SetActive (false);
			uiTapTiFlip.SetActive (false);
			break;
		case "Store":
			canvasMainMenu.SetActive (false);
			canvasLeaderboards.SetActive (false);
			canvasGame.SetActive (false);
			canvasSettings.SetActive (false);
			canvasGameOver.SetActive (false);
			canvasStore.SetActive (true);
			break;
	}
	}


	public int Roll(int rollRange){
		// Returns 1 to rollRange inclusive, because the integer Random.Range excludes its maximum.
		return Random.Range (1, rollRange+1);
	}
	void OnTriggerEnter2D(Collider2D coll){
		// Anything except the player that enters this trigger is destroyed.
		if (coll.tag != "Player") {
			Destroy (coll.gameObject);
		}
	}

	void Flip(){
		playerObject.transform.localScale = new Vector3 (playerObject.transform.localScale.x*-1, playerObject.transform.localScale.y, playerObject.transform.localScale.z);
	}
	public void ShareImgData(){
	
	}
}
