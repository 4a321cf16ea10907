/*
 * Drives the player character. Each new touch that is not over UI reverses its direction, and
 * FixedUpdate resets horizontal velocity every step from facing, the time scales and
 * MainScript.Hardness. Trigger contacts handle damage, carrying and delivering diamonds or gems,
 * and power-ups. The flags isDead, iAmGhost and hurts decide which contacts take effect, and
 * slowMo tells a later nuke or ghost pickup to end an active time shift. Time-shift, ghost and
 * hurt effects end on Invoke timers. Extra lives and box data are read from SPlayerPrefs at Start.
 */
using UnityEngine;

public class TapToFlipController : MonoBehaviour
{
    public GameObject gameController;
    /// <summary>
    /// While true the body moves toward negative x, in both Update and FixedUpdate.
    /// </summary>
    bool facingRight = true;
    Rigidbody2D myRigidBody;
    Animator myAnimator;
    public float maxSpeed = 6f;
    AudioSource myAudioSource;
    public GameObject uiPlaceTipText;
    public GameObject uiGrabTipText;
    public GameObject uiFlash;
    public GameObject uiLifes;
    public GameObject uiBoxus;
    public UnityEngine.UI.Text uiBoxusCounter;
    public AudioClip deathSound;
    public AudioClip hurtSound;
    public AudioClip diamondGrabSound;
    public AudioClip diamondPlaceSound;
    public AudioClip gemPlaceSound;
    public AudioClip gemGrabSound;
    public AudioClip nukeSound;
    public AudioClip slowDownSound;
    public AudioClip slowUpSound;
    public AudioClip ghostSound;
	public AudioClip lifeSound;
    public bool isDead;
	/// <summary>
	/// Static, so it is shared by every instance; Start resets it to false.
	/// </summary>
	public static bool Dead;
    bool iAmGhost;
    /// <summary>
    /// Set during the post-hit blink. It blocks further damage and most pickups until ItHurtsReady
    /// clears it.
    /// </summary>
    bool hurts;
	bool slowMo;
    /// <summary>
    /// Set when SpawnBox drops a box and cleared when a Boxus is touched, so SpawnBox puts out one
    /// box at a time.
    /// </summary>
    bool needToTakeBox;
    public GameObject hudTimeShift;
    public GameObject hudGhost;
    public GameObject timeShifter;
    public GameObject nuke;
    public GameObject ghost;
	public GameObject life;
    public GameObject boxus;
    int boxusCounter;
    int boxusLevel;
    public GameObject diamond;
    public GameObject gem;
    public GameObject myTreasures;
    bool hasDiamond;
    bool hasGem;
	public float timeToShift = 5f;
    public float timeToBeGhost = 5f;
	/// <summary>
	/// A speed factor for the player alone: 0.8 during a time shift, 2 while ghost, and 1
	/// otherwise.
	/// </summary>
	float playerTimeScale = 1f;
	public int lifes = 1;

	/// <summary>
	/// Pauses through MainScript when focus returns while the player is alive and the game is not
	/// already stopped (timeScale not 0).
	/// </summary>
	void OnApplicationFocus(bool state) {
		if (enabled && !isDead) {
			if(state && Time.timeScale != 0){
				gameController.GetComponent<MainScript>().SetPause();
			}
		}
	}

	void Start() {
		// Stored extra lives are used once: they are added here, then the key is reset to 0 so the
		// next run starts without them.
		lifes += SPlayerPrefs.GetInt ("ExtraLifes");
        SPlayerPrefs.SetInt("ExtraLifes", 0);
        uiLifes.GetComponent<UnityEngine.UI.Text>().text = "x " + lifes;

		// Scales speed by width/height relative to 3:4, as Rock and Spawn do: 3:4 keeps 6, 16:9 gives
		// 6 * 2.37 = 14.2.
		maxSpeed = maxSpeed * 4/3 * Screen.width / Screen.height;
        myRigidBody = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
        myAudioSource = GetComponent<AudioSource>();
        // The first FixedUpdate overwrites this with a purely horizontal velocity.
        myRigidBody.velocity = new Vector2(0, 1f);
		Dead = false;

        Vector3 characterScale = transform.localScale;

        // Forces a positive x scale to match facingRight being true, because Flip only negates
        // whatever scale is already there.
        if (characterScale.x < 0) {
            transform.localScale = new Vector3(transform.localScale.x *-1, transform.localScale.y, transform.localScale.z);
        }

        boxusCounter = SPlayerPrefs.GetInt("BoxusCounter");
        boxusLevel = SPlayerPrefs.GetInt("BoxusLevel");
    }

    void Update() {
        // Every touch that begins this frame flips once. Two new touches in the same frame
        // therefore flip twice and cancel each other out.
        for (int i = 0; i < Input.touchCount; ++i) {
            if (Input.touchCount > 0 && Input.GetTouch(i).phase == TouchPhase.Began && !isDead && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)) {
                Flip();

                // This velocity ignores playerTimeScale and Hardness; the next FixedUpdate
                // replaces it.
                if (facingRight) {
                    myRigidBody.velocity = Vector3.right * maxSpeed * -1;
                } else {
                    myRigidBody.velocity = Vector3.right * maxSpeed;
                }
            }
        }
    }

    void FixedUpdate() {
		// Audio pitch follows the global time scale, so sounds slow down during a time shift.
		myAudioSource.pitch = Time.timeScale;
		// With timeScale 0.5 and playerTimeScale 0.8 the animator runs at 1.6, looking almost
		// normal in real time.
		myAnimator.speed = playerTimeScale / Time.timeScale;
		// Fades the flash overlay by 0.05 alpha per physics step, so a 0.5 flash clears in 10
		// steps. While ghost the tint is held.
		if (uiFlash.GetComponent<UnityEngine.UI.Image> ().color.a > 0 && !iAmGhost) {
			uiFlash.GetComponent<UnityEngine.UI.Image> ().color = new Color (uiFlash.GetComponent<UnityEngine.UI.Image> ().color.r, uiFlash.GetComponent<UnityEngine.UI.Image> ().color.g, uiFlash.GetComponent<UnityEngine.UI.Image> ().color.b, uiFlash.GetComponent<UnityEngine.UI.Image> ().color.a - 0.05f);
		}

        // The carried-treasure holder follows the player every step.
        myTreasures.transform.position = transform.position;

		myAnimator.SetFloat ("xSpeed", Mathf.Abs (myRigidBody.velocity.x));

        if (!isDead) {
            if (facingRight) {
			    // Velocity is reset each step from facing, playerTimeScale, timeScale and the square
			    // root of Hardness; Hardness 4 doubles speed.
			    myRigidBody.velocity = Vector3.right * maxSpeed * playerTimeScale / Time.timeScale * -1 * Mathf.Pow (gameController.GetComponent<MainScript>().Hardness,0.5F);
            } else if (!facingRight) {
			    myRigidBody.velocity = Vector3.right * maxSpeed * playerTimeScale / Time.timeScale * Mathf.Pow (gameController.GetComponent<MainScript>().Hardness,0.5F);
            }
        }

        // Shows the place tip while carrying anything and the grab tip otherwise. The activeSelf
        // checks avoid calling SetActive every step. The death check comes last, so it hides both
        // tips.
        if (hasDiamond || hasGem) {
            if (!uiPlaceTipText.activeSelf || uiGrabTipText.activeSelf) {
                uiPlaceTipText.SetActive(true);
                uiGrabTipText.SetActive(false);
            }
        }

        if (!hasDiamond && !hasGem) {
            if (!uiGrabTipText.activeSelf || uiPlaceTipText.activeSelf) {
                uiPlaceTipText.SetActive(false);
                uiGrabTipText.SetActive(true);
            }
        }

        if (isDead) {
            if (uiPlaceTipText.activeSelf || uiGrabTipText.activeSelf) {
                uiPlaceTipText.SetActive(false);
                uiGrabTipText.SetActive(false);
            }
        }
    }

    void Flip() {
		// Ignored while paused, so taps during a pause do not turn the character.
		if (Time.timeScale != 0) {
			facingRight = !facingRight;
			transform.localScale = new Vector3 (transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
		}
    }

	/// <summary>
	/// Ends a time shift. It runs from its Invoke timer, or directly when a nuke or ghost is picked
	/// up during slow motion.
	/// </summary>
	void backToNormalScale() {
		Time.timeScale = 1;
		myAudioSource.PlayOneShot(slowUpSound);
		playerTimeScale = 1f;
		slowMo = false;
		hudTimeShift.SetActive (false);
	}

    /// <summary>
    /// Ends ghost mode after timeToBeGhost by restoring full sprite opacity and normal player
    /// speed.
    /// </summary>
    void DisGhostMe() {
        iAmGhost = false;
		playerTimeScale = 1f;
        Color tempColor = gameObject.GetComponent<SpriteRenderer>().color;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 1f);
        hudGhost.SetActive(false);
    }

    /// <summary>
    /// The hit handler alternates this half-opacity call and ItHurtsRestore through Invoke to make
    /// the sprite blink.
    /// </summary>
    void ItHurts() {
        Color tempColor = gameObject.GetComponent<SpriteRenderer>().color;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.5f);
    }

    void ItHurtsRestore() {
        Color tempColor = gameObject.GetComponent<SpriteRenderer>().color;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 1);
    }

    /// <summary>
    /// Ends the post-hit invulnerability, letting rocks and pickups register again.
    /// </summary>
    void ItHurtsReady() {
        hurts = false;
    }

    /// <summary>
    /// Drops a box at y 7 above the player when stored boxes remain and none is waiting. Only the
    /// stored count is decremented here; the boxusCounter field is refreshed when the box is
    /// collected.
    /// </summary>
    public void SpawnBox() {
        if (boxusCounter > 0 && !needToTakeBox) {
            Instantiate(boxus, new Vector3(transform.position.x, 7, 0), Quaternion.identity);

            SPlayerPrefs.SetInt("BoxusCounter", boxusCounter - 1);
            needToTakeBox = true;
        }
    }

    /// <summary>
    /// The On/Off pair reschedules each other forever until cancelled, toggling HUD alpha every
    /// 0.125 s.
    /// </summary>
    void HudBlinkingTSOn() {
        Invoke("HudBlinkingTSOff", 0.125f);
        UnityEngine.UI.Image hudImage = hudTimeShift.GetComponent<UnityEngine.UI.Image>();
        // Starting from alpha 1, which the pickup sets, the alpha alternates between 0 and 1.
        hudImage.color = hudImage.color - new Color(0, 0, 0, 1);
    }

    void HudBlinkingTSOff() {
        Invoke("HudBlinkingTSOn", 0.125f);
        UnityEngine.UI.Image hudImage = hudTimeShift.GetComponent<UnityEngine.UI.Image>();
        hudImage.color = hudImage.color + new Color(0, 0, 0, 1);
    }

    /// <summary>
    /// Same pattern for the ghost icon at 0.25 s. It starts 1.5 s before ghost mode ends.
    /// </summary>
    void HudBlinkingGOn() {
        Invoke("HudBlinkingGOff", 0.25f);
        UnityEngine.UI.Image hudImage = hudGhost.GetComponent<UnityEngine.UI.Image>();
        hudImage.color = hudImage.color - new Color(0, 0, 0, 1);
    }

    void HudBlinkingGOff() {
        Invoke("HudBlinkingGOn", 0.25f);
        UnityEngine.UI.Image hudImage = hudGhost.GetComponent<UnityEngine.UI.Image>();
        hudImage.color = hudImage.color + new Color(0, 0, 0, 1);
    }

    /// <summary>
    /// The tag checks are separate ifs rather than else-ifs, so each contact is tested against
    /// every case.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll) {

        if (coll.tag == "Rock"  && !isDead && !iAmGhost && !hurts) {
			lifes--;
            uiLifes.GetComponent<UnityEngine.UI.Text>().text = "x " + lifes;
			Debug.Log(lifes);
			// On the last life the player stops, plays the death sound, disables its collider so
			// no more triggers fire, drops at -3, and forces normal time.
			if(lifes <= 0) {
			gameController.GetComponent<MainScript>().GameOver();
			isDead = true;
			myAudioSource.Stop();

			myAudioSource.PlayOneShot(deathSound);
			myAnimator.SetBool("Dead", true);
			GetComponent<CircleCollider2D>().enabled = false;

			myRigidBody.velocity = new Vector2(0,-3f);
			Time.timeScale = 1;
			} else {
				// Surviving a hit drops any carried diamond or gem.
				hasGem = false;
				gem.SetActive(false);
				hasDiamond = false;
				diamond.SetActive(false);
				myAudioSource.PlayOneShot(hurtSound);
				hurts = true;
				// With 0.2 s the sprite dims at 0, restores at 0.2, dims at 0.4, restores at 0.6,
				// dims at 0.8, and restores and ends invulnerability at 1.0 s. Invoke delays use
				// scaled time, so slow motion stretches this sequence.
				float blinkTime = 0.2f;
				ItHurts();
				Invoke("ItHurtsRestore",blinkTime);
				Invoke("ItHurts",2*blinkTime);
				Invoke("ItHurtsRestore",3*blinkTime);
				Invoke("ItHurts",4*blinkTime);
				Invoke("ItHurtsRestore",5*blinkTime);
				Invoke("ItHurtsReady",5*blinkTime);

			}
        }

        if (coll.tag == "Grab" && !hasDiamond && !hurts) {
            int grabRoll = gameController.GetComponent<MainScript>().Roll(100);
            // A grabRoll from 1 to 9 gives a gem only once Score exceeds a random 3, 4 or 5.
            // Already holding a gem falls through to a diamond, so both can be carried together.
            if (grabRoll > 0 && grabRoll < 10 && gameController.GetComponent<MainScript>().Score > UnityEngine.Random.Range(3,6) && !hasGem && !hasDiamond) {
                hasGem = true;
                gem.SetActive(true);
                myAudioSource.PlayOneShot(gemGrabSound);
            } else {
                hasDiamond = true;
                diamond.SetActive(true);
                myAudioSource.PlayOneShot(diamondGrabSound);
            }
        }

        // Unlike Grab, the gem object is destroyed when it is picked up.
        if (coll.tag == "Gem" && !hasGem && !hurts) {
            hasGem = true;
            gem.SetActive(true);
            myAudioSource.PlayOneShot(gemGrabSound);
            Destroy(coll.gameObject);
        }

        // Delivering a diamond scores a point and recalculates Hardness. A gem adds to
        // MainScript.gems instead. Both can be delivered in one contact.
        if (coll.tag == "Place") {
            if ((hasDiamond || hasGem) && !isDead) {
                if (hasDiamond) {
                    gameController.GetComponent<MainScript>().Score++;
                    myAudioSource.PlayOneShot(diamondPlaceSound);
                    diamond.SetActive(false);
                    hasDiamond = false;
                    gameController.GetComponent<MainScript>().CalculateHardness();
                }
                if (hasGem) {
                    myAudioSource.PlayOneShot(gemPlaceSound);
                    gem.SetActive(false);
                    gameController.GetComponent<MainScript>().gems++;
                    hasGem = false;
                }
            }
        }

        // A repeat pickup restarts the effect: pending restore and blink timers are cancelled
        // first. With timeToShift 5 at timeScale 0.5, the restore comes after 2.5 scaled seconds
        // (5 real seconds) and blinking starts at 1.75 scaled seconds.
        if (coll.tag == "TimeShifter" && !hurts && !iAmGhost && !isDead) {
            slowMo = true;
            CancelInvoke("backToNormalScale");
			playerTimeScale = 0.8f;
			Time.timeScale = 0.5f;
			Destroy(coll.gameObject);
            myAudioSource.PlayOneShot(slowDownSound);
			Invoke("backToNormalScale",timeToShift/2);
            hudTimeShift.SetActive(true);
            CancelInvoke("HudBlinkingTSOn");
            CancelInvoke("HudBlinkingTSOff");
            Invoke("HudBlinkingTSOn",timeToShift/2 - 0.75f);
            // Resets the alpha to 1 in case a blink left it at 0.
            Color tempColor = hudTimeShift.GetComponent<UnityEngine.UI.Image>().color;
            hudTimeShift.GetComponent<UnityEngine.UI.Image>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 1f);

        }

        // Clears every object carrying the rock or pickup tags. Any slow motion is ended before
        // the sweep.
        if (coll.tag == "Nuke" && !hurts && !iAmGhost && !isDead) {
            myAudioSource.PlayOneShot(nukeSound);
            if (!iAmGhost) {
                uiFlash.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 0.8f, 0.5f);
            }

            if (slowMo) {
                backToNormalScale();
                CancelInvoke("backToNormalScale");
            }

            GameObject[] list;

            list = GameObject.FindGameObjectsWithTag("Rock");
            foreach (GameObject i in list) {
                Destroy(i);
            }
            list = GameObject.FindGameObjectsWithTag("Gem");
            foreach (GameObject k in list) {
                Destroy(k);
            }
            list = GameObject.FindGameObjectsWithTag("TimeShifter");
            foreach (GameObject j in list) {
                Destroy(j);
            }
            list = GameObject.FindGameObjectsWithTag("Nuke");
            foreach (GameObject j in list) {
                Destroy(j);
            }
            list = GameObject.FindGameObjectsWithTag("Ghost");
            foreach (GameObject j in list) {
                Destroy(j);
            }
            list = GameObject.FindGameObjectsWithTag("Life");
            foreach (GameObject j in list) {
                Destroy(j);
            }

            Destroy(coll.gameObject);
        }

        // Can be picked up while already ghost: the timers are cancelled and a full timeToBeGhost
        // restarts. playerTimeScale 2 doubles player speed for the duration.
        if (coll.tag == "Ghost" && !hurts && !isDead) {
            if (slowMo) {
                backToNormalScale();
                CancelInvoke("backToNormalScale");
            }

            myAudioSource.PlayOneShot(ghostSound);
            hudGhost.SetActive(true);
            Color tempColor = hudGhost.GetComponent<UnityEngine.UI.Image>().color;
            hudGhost.GetComponent<UnityEngine.UI.Image>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 1f);
            CancelInvoke("HudBlinkingGOff");
            CancelInvoke("HudBlinkingGOn");

            CancelInvoke("DisGhostMe");
            Invoke("HudBlinkingGOn",timeToBeGhost - 1.5f);
            iAmGhost = true;
			playerTimeScale = 2f;
            Invoke("DisGhostMe",timeToBeGhost);

            Color tempColor2 = gameObject.GetComponent<SpriteRenderer>().color;
            gameObject.GetComponent<SpriteRenderer>().color = new Color(tempColor2.r, tempColor2.g, tempColor2.b, 0.5f);

            // FixedUpdate does not fade this tint while ghost, so it stays until DisGhostMe clears
            // the ghost flag.
            uiFlash.GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 1, 0.1f);

            Destroy(coll.gameObject);
        }

		if (coll.tag == "Life" && !hurts && !iAmGhost && !isDead) {
			lifes++;
            myAudioSource.PlayOneShot(lifeSound);
            uiLifes.GetComponent<UnityEngine.UI.Text>().text = "x " + lifes;

			if (!iAmGhost) {
                uiFlash.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 0, 0.5f, 0.5f);
			}

            Destroy(coll.gameObject);
		}

        // The contents depend on boxusLevel, read at Start. Level 1 gives a time shifter, level 2
        // splits 50/50 with nuke, level 3 adds ghost, and level 4 gives quarters including life.
        // Any other level gives nothing, but the box is still destroyed.
        if (coll.tag == "Boxus" && !hurts && !iAmGhost && !isDead) {
            needToTakeBox = false;
            int boxusRoll = Roll(100);

            // Re-reads the stored count, picking up the decrement made by SpawnBox.
            boxusCounter = SPlayerPrefs.GetInt("BoxusCounter");

            switch (boxusLevel) {
                case 1:
                    Instantiate(timeShifter, transform.position, Quaternion.identity);
                    break;
                case 2:
                    if (boxusRoll <= 50) {
                        Instantiate(timeShifter, transform.position, Quaternion.identity);
                    } else if (boxusRoll <= 100) {
                        Instantiate(nuke, transform.position, Quaternion.identity);
                    }
                    break;
                case 3:
                    if (boxusRoll <= 34) {
                        Instantiate(timeShifter, transform.position, Quaternion.identity);
                    } else if (boxusRoll <= 77) {
                        Instantiate(nuke, transform.position, Quaternion.identity);
                    } else if (boxusRoll <= 100) {
                        Instantiate(ghost, transform.position, Quaternion.identity);
                    }
                    break;
                case 4:
                    if (boxusRoll <= 25) {
                        Instantiate(timeShifter, transform.position, Quaternion.identity);
                    } else if (boxusRoll <= 50) {
                        Instantiate(nuke, transform.position, Quaternion.identity);
                    } else if (boxusRoll <= 75) {
                        Instantiate(ghost, transform.position, Quaternion.identity);
                    } else if (boxusRoll <= 100) {
                        Instantiate(life, transform.position, Quaternion.identity);
                    }
                    break;
            }

            Destroy(coll.gameObject);
        }

    }

    /// <summary>
    /// Random.Range with int arguments excludes its maximum, so adding 1 makes the range inclusive:
    /// Roll(100) returns 1 to 100.
    /// </summary>
    public int Roll (int rollRange) {
        return Random.Range(1, rollRange + 1);
    }
}
