/*
 * Runs the player's ship. Each frame it turns keyboard, joystick and touch input into steering,
 * moves the ship forward along local z, and keeps the camera and the cube generator positioned
 * relative to it. The run starts in a waiting state in which a coroutine nudges the generator
 * forward; start input ends the waiting, and once enough rows exist startMoving begins scoring. A
 * collision or a fall found by downward raycasts ends the run: story mode respawns the ship while
 * ships remain, and quick mode restarts the level. quickRestart rebuilds the ship and calls Start
 * again. Power-ups are PowerUpHandler objects ticked from Update, and pausing sets Time.timeScale
 * to 0 until a real-time countdown resumes play.
 */
using UnityEngine;
using System.Collections;

public class MovePlayer : MonoBehaviour {

	/// <summary>
	/// These durations are passed to the PowerUpHandler constructors in SetupPowerups. Their unit
	/// is whatever those handlers measure against the Time.time that Update passes in.
	/// </summary>
	public const float powerUpShieldDuration = 240;
	public const float powerUpGhostShipDuration = 40;
	public const float powerUpTimeManipulationDuration = 32;
	/// <summary>
	/// When powerUpLaser's check reports its charge time has elapsed, Update calls laser.fire().
	/// </summary>
	public const float laserChargeTime = 3;
	public const float machineGunDuration = 36;
	public const float shrinkDuration = 64;
	public const float energySphereDuration = 32;
	public const float invulnerabilityDuration = 24;
	
	/// <summary>
	/// InstantiateShip clones the first entry whose name equals
	/// CrossLevelVariables.instance.shipName.
	/// </summary>
	public GameObject[] ShipModels;
	private PlayerResizableCollider resizableCollider;
	/// <summary>
	/// Awake assigns this, so the most recently awakened player is the one other code reaches.
	/// </summary>
	public static MovePlayer TheInstance;
	
	/// <summary>
	/// Forward distance per second along local z, multiplied by TimeManipulation. Start overwrites
	/// it from the difficulty settings and then applies the mobile multiplier.
	/// </summary>
	public float Speed = 1.0F;
	public float SpeedIncrement = 1.0F;
	public float MaximumSpeed = 30.0F;
	public float mobileDeviceSpeedMultiplier = 0.8F;
	/// <summary>
	/// Sideways speed is Speed times this ratio, so a Speed of 8 steers at 5 units per second.
	/// </summary>
	public float horizontalSpeedRatio = 0.625F;
	/// <summary>
	/// isSpeedIncrement uses this value to decide which segments raise the speed.
	/// </summary>
	public int SpeedIncrementSegments = 2;

	/// <summary>
	/// Start sets this to Screen.height / 8 * 7 using integer division, so a height of 1080 gives
	/// 135 * 7 = 945. A mouse press at or above this y pauses the game. Only touches below it
	/// steer.
	/// </summary>
	private int _pauseTouchZone;
	/// <summary>
	/// Half the screen width. A steering touch left of this x rolls left; any other steering touch
	/// rolls right.
	/// </summary>
	private int _leftTouchZone;

	/// <summary>
	/// Awake captures this before Start applies the mobile multiplier. quickRestart restores it so
	/// the multiplier is not applied again on every restart.
	/// </summary>
	private float _originalMaxSpeed;
	private float _horizontalSpeed;
	private bool _moving = false;
	private bool _died = false;
	private bool _falling = false;
	private bool _levelEnded = false;
	
	private float fallingSpeed = 1.0F;
	private fallDirection _fallDirection;
	
	private int _touchDirection = 0;
	private int _prevTouchDirection = 0;
	/// <summary>
	/// True while waiting for the player to start. Update then only watches for start input and
	/// returns early.
	/// </summary>
	private bool _waiting = true;
	
	public bool noObstaclesMode = false;
	public bool invincibleMode = false;
	public bool testPowerupMode = false;
	public bool testDifficultyMode = false;
	public bool testPatternsMode = false;
	/// <summary>
	/// testPatternsMode is not part of this check.
	/// </summary>
	public bool isCheating {
		get { return (noObstaclesMode || invincibleMode || testPowerupMode || testDifficultyMode); }
	}
	
	private Transform myTransform;
	private Transform cubeGeneratorTransform;
	private Transform mainCameraTrasform;
	private Camera mainCamera;
	private Camera nguiCamera;
	private DisintegrateMaterial disintegrateScript;
	public GameObject pauseMenu;
	public GameObject victoryScreen;
	public GameObject gameOverScreen;
	public GameObject attractModeLabel;
	public GameObject tutorialOverlay;
	public GameObject localScoresScreen;
	public GameObject endOfDemoScreen;
	public GameObject demoWatermark;
	public GameObject currentLevelOverlay;
	private Collider gameCenterButtonCollider;
	
	private SteerShip steerScript;
	private PlayerTrail trail;
	private TrailRenderer victoryTrail;
	public UISprite countdownSprite;
	
	private float _startTime;
	private float _endTime;
	private int _numOfFrames;
	
	private float startingCameraZ;

	private float _originalDisintegrateStep;

	private GameObject myShip;
	private float _originalY;
	private Quaternion _originalRotation;
	private float _currTime;
	/// <summary>
	/// _endTime is set at a crash or fall, which freezes the value. WaitAndRespawn resets it to 0,
	/// so the clock runs live again. For example, a start at 10 and a death at 70 give 60.
	/// </summary>
	public float gameTime {
		get {
			if (_endTime > _startTime) {
				return _endTime - _startTime;
			} else {
				return Time.time - _startTime;
			}
		}
	}
	/// <summary>
	/// Frames are counted only while moving and not paused. For example, 3000 frames over a
	/// gameTime of 60 give 50.
	/// </summary>
	public int frameRate {
		get { return (int)((float)_numOfFrames / gameTime); }
	}
	
	public enum deadBy {
		unknown = -1,
		falling = 0,
		collision = 1,
		victory = 2
	}
	
	public enum fallDirection {
		forward = 0,
		left = 1,
		right = 2
	}
	
	/// <summary>
	/// Awake and quickRestart reset this to unknown. It becomes collision, falling or victory when
	/// the run ends that way.
	/// </summary>
	public deadBy causeOfDeath {
		get;
		private set;
	}
	public bool AttractMode {
		get { return _waiting; }
	}

	// Joystic controls
	private float _stickX;
	/// <summary>
	/// The horizontal axis must exceed ±0.4 before it steers. Inside that range, touches decide the
	/// direction.
	/// </summary>
	public static float joystickDeathZone = 0.4F;

	// Supporto della pausa
	private int _touchIndex;
	private Touch _lastTouch;
	private float _dt;
	/// <summary>
	/// Start sets this so that the first Update after a start or restart returns without reading
	/// any input.
	/// </summary>
	private bool _skipUpdate = true;
	/// <summary>
	/// Set by UnpauseNextUpdate. The next Update clears the pause and then returns without doing
	/// anything else that frame.
	/// </summary>
	private bool _unpauseNextUpdate = false;
	
	private bool _ispaused;
	private GameObject _previouslySelected;
	/// <summary>
	/// While true, regaining application focus does not open the pause menu. RestartLevel holds it
	/// true during name entry.
	/// </summary>
	private bool _dontTriggerFocusEvent;
	
	/// <summary>
	/// A reference count of show requests for the level overlay. The overlay is visible while the
	/// count is above zero.
	/// </summary>
	private int _currentLevelOverlayRequests;
	
	/// <summary>
	/// InstantiateShip must run first, because the component lookups below search the new ship's
	/// hierarchy. SetupPowerups comes after those lookups because it passes shield, ghostShip,
	/// energySphere and invulnerability to its handlers. Stars = -1 means no level result yet.
	/// </summary>
	private void Awake () {
		TheInstance = this;
		
		myTransform = this.gameObject.transform;
		InstantiateShip();
	
		mainCamera = Camera.main;
		// IsClickingGameCenter raycasts through this GUI camera.
		nguiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D GUI"));
		
		shield = this.gameObject.GetComponentInChildren<PlayerShield>();
		ghostShip = this.gameObject.GetComponentInChildren<PlayerGhostShip>();
		invulnerability = this.gameObject.GetComponentInChildren<PlayerInvulnerability>();
		laser = this.gameObject.GetComponentInChildren<FireLaser>();
		cannon = this.gameObject.GetComponentInChildren<FireCannon>();
		energySphere = this.gameObject.GetComponentInChildren<PlayerEnergySphere>();
		disintegrateScript = this.gameObject.GetComponentInChildren<DisintegrateMaterial>();
		// crash restores the full step. fall uses a third of it.
		_originalDisintegrateStep = disintegrateScript.step;  
		Time.timeScale = 1;
		steerScript = this.gameObject.GetComponentInChildren<SteerShip>();
		trail = this.gameObject.GetComponentInChildren<PlayerTrail>();
		victoryTrail = this.gameObject.GetComponentInChildren<TrailRenderer>();
		causeOfDeath = deadBy.unknown;
		SetupPowerups();
		Stars = -1;
		_originalMaxSpeed = MaximumSpeed;
	}

	private void showCursor(bool show) {
		// The cursor visibility changes only in full-screen mode.
		if (Screen.fullScreen) {
			Screen.showCursor = show;
		}
	}

	/// <summary>
	/// The clone is parented to this object and given a zeroed local transform, so it sits exactly
	/// on the player. resizableCollider is looked up only after parenting, so the search can reach
	/// the new ship. The loop stops at the first name match.
	/// </summary>
	private void InstantiateShip() {
		foreach(GameObject ship in ShipModels) {
			if (ship.name == CrossLevelVariables.instance.shipName) {
				myShip = (GameObject)Instantiate(ship);
				myShip.transform.parent = myTransform;
				myShip.transform.localPosition = Vector3.zero;
				myShip.transform.localRotation = Quaternion.identity;
				myShip.transform.localScale = new Vector3(1, 1, 1);
				resizableCollider = this.gameObject.GetComponentInChildren<PlayerResizableCollider>();
				return;
			}
		}
	}

	/// <summary>
	/// quickRestart calls this again, so it must reset every piece of per-run state, not just
	/// initialise it.
	/// </summary>
	private void Start () {
		_skipUpdate = true;
		Input.ResetInputAxes();
		_currentLevelOverlayRequests = 0;
		// Screen size is read here, so the touch zones reflect the resolution at the time of the
		// start or restart.
		_pauseTouchZone = Screen.height / 8 * 7;
		_leftTouchZone = Screen.width / 2;
		startingCameraZ = mainCamera.transform.position.z;
		cubeGeneratorTransform = GenerateCubes.TheInstance.transform;
		if (mainCamera) {
			mainCameraTrasform = mainCamera.transform;
		}
		_moving = false;
		_died = false;
		_falling = false;
		_waiting = true;
		_levelEnded = false;
		_touchDirection = 0;
		_prevTouchDirection = 0;
		_originalY = myTransform.localPosition.y;
		_originalRotation = myTransform.localRotation;
		
		// The difficulty's start speed and increment replace the inspector values. The collider is
		// sized to match the starting speed.
		if(DifficultyManager.TheInstance != null) {
			Speed = DifficultyManager.TheInstance.currentDifficultySettings.startSpeed;
			SpeedIncrement = DifficultyManager.TheInstance.currentDifficultySettings.speedIncrement;
                        if(resizableCollider != null){
                        resizableCollider.resizeCollider( Speed );
                        }
		}
		
		// On phones, all three speed values shrink by the same factor. For example, a start speed
		// of 10 becomes 8 with the 0.8 multiplier.
		switch(Application.platform) {
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
			case RuntimePlatform.WP8Player:
				Speed *= mobileDeviceSpeedMultiplier;
				SpeedIncrement *= mobileDeviceSpeedMultiplier;
				MaximumSpeed *= mobileDeviceSpeedMultiplier;
				break;
		}
		
		// Every speed change recomputes this value, so steering stays proportional to forward
		// speed.
		_horizontalSpeed = Speed * horizontalSpeedRatio;
		
		autoAdjustFOV = true;
		// The coroutine is started by name so that Update can stop it by the same name when the
		// run begins.
		StartCoroutine( "GenerateWhileWaiting" );
		
		if (trail != null) {
			// While waiting, the trail length is capped at 4. It is set to the full Speed once the
			// run starts.
			trail.setLengthNow(Mathf.Min(Speed, 4f));
		}
		
		// The field itself is replaced, so the start-input branch in Update hides the tutorial
		// instead of the original label.
		if (isTutorialToBeShown) {
			NGUITools.SetActive(attractModeLabel, false);
			attractModeLabel = tutorialOverlay;
		}
		NGUITools.SetActive(attractModeLabel, true);
		
		if (demoWatermark != null) {
			NGUITools.SetActive(demoWatermark, CrossLevelVariables.instance.demoMode);
		}
	}

	private bool isTutorialToBeShown {
		get {
			return (
				(CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.story) &&
				(tutorialOverlay != null) &&
				keyboardControlImprove.isMobile
			);
		}
	}
	
	/// <summary>
	/// The collider is cached only after ShowLocalScoresWindow has run. Until then this always
	/// returns false. It stops a tap on that button from also starting the run.
	/// </summary>
	private bool IsClickingGameCenter() {
		if (gameCenterButtonCollider != null) {
			return gameCenterButtonCollider.Raycast(nguiCamera.ScreenPointToRay(Input.mousePosition), out _hit, float.PositiveInfinity);
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// The order matters. Pause input is handled first, then the deferred unpause, then the waiting
	/// state, then the camera and scale easing, then the death handling (which returns early), then
	/// steering, power-up ticks, movement, and finally repositioning of the camera and generator.
	/// </summary>
	private void Update () {
		if (_skipUpdate) {
			_skipUpdate = false;
			return;
		}
		
		_currTime = Time.time;
		
		// After a quick-mode death, this key restarts the level immediately and the rest of the
		// frame continues. In every other case it toggles pause and ends the frame.
		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton1)) {
			if(_died && CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.quick) {
				RestartLevelNow();
			} else {
				IsPaused = !IsPaused;
				return;
			}
		}
		
		// Holding the mouse button in the top eighth of the screen pauses the game. On touch
		// devices this catches taps in the pause zone.
		if (Input.GetMouseButton(0)) {
			if ((Input.mousePosition.y >= _pauseTouchZone) && !IsPaused) {
				IsPaused = true;
			}
		}
		
		if (_unpauseNextUpdate) {
			IsPaused = false;
			_unpauseNextUpdate = false;
			return;
		}
		
		// Return, Space and joystick button 0 start the run on any platform. A mouse or tap
		// release starts it only on mobile, and only if it is not on the scores-window button.
		if (_waiting) {
            if (! IsPaused) {
                if ( Input.GetKeyUp(KeyCode.Return) 
                        || Input.GetKeyUp(KeyCode.Space) 
                        || (Input.GetMouseButtonUp(0) 
                            && !IsClickingGameCenter() 
                            && keyboardControlImprove.isMobile
                            ) 
                        || Input.GetKeyUp(KeyCode.JoystickButton0)
                    ) {
                    _waiting = false;
                    StopCoroutine("GenerateWhileWaiting");
                    SoundtrackManager.TheInstance.fade(0.1F);
                    Voices.TheInstance.Play(Voices.VoiceEffect.begin);
                    NetworkScores.TheInstance.hideTopScores();
                    HideLocalScoresWindow();
                    if (attractModeLabel) {
                        NGUITools.SetActive(attractModeLabel, false);
                    }
                    if (trail != null) {
                        trail.setLength(Speed);
                    }
                }
            }
			return;
        }
		
		// The field of view and the ship's scale ease toward their targets every frame, even while
		// the ship is dead.
		if (autoAdjustFOV && _targetFOV != mainCamera.fieldOfView) {
			adjustFOV();
		}
		
		if (_targetScale != myTransform.localScale) {
			adjustScale();
		}
		
		if (_moving && !_ispaused) {
			_numOfFrames += 1;
		}
		
		// While dead, only the fall animation runs. Steering, power-up ticks, movement and the
		// camera follow are all skipped until doRespawn clears _died.
		if (_died) {
			if (_falling) {
				animateFalling();
			}
			return;
		}
		
		// After the level ends, steering is forced straight.
		if (_levelEnded) {
			_touchDirection = 0;
			
		} else {
            _stickX = Input.GetAxisRaw("Horizontal");
            if (_stickX > joystickDeathZone) {
                _touchDirection = 1;
            } else if (_stickX < -joystickDeathZone) {
                _touchDirection = -1;
            } else {
                _touchDirection = 0;
            }
			
			// Touches are read only when the stick is neutral. Each active touch below the pause
			// zone overwrites the direction, so the last one in the list wins.
			if (_touchDirection == 0) {
				_touchIndex = 0;
				while (_touchIndex < Input.touchCount) {
					_lastTouch = Input.GetTouch(_touchIndex);
					if (_lastTouch.phase != TouchPhase.Canceled && _lastTouch.phase != TouchPhase.Ended) {
						if (_lastTouch.position.y < _pauseTouchZone) {
							if (_lastTouch.position.x < _leftTouchZone) {
								_touchDirection = -1;
							} else {
								_touchDirection = 1;
							}
						}
					}
					_touchIndex++;
				}
			}
		}
		
		// The steering script is called only when the direction changes, not every frame.
		if ((steerScript != null) && (_touchDirection != _prevTouchDirection)) {
			if (_touchDirection == 0) {
				steerScript.GoStraight();
			} else if (_touchDirection > 0) {
				steerScript.RollRight();
			} else {
				steerScript.RollLeft();
			}
			_prevTouchDirection = _touchDirection;
		}
		
		// Time.time stops advancing while Time.timeScale is 0, so power-up timers do not run out
		// during a pause.
		powerUpTimeManipulation.checkElapsedAndUpdateCountdown(_currTime);
		powerUpShield.checkElapsedAndUpdateCountdown(_currTime);
		powerUpGhostShip.checkElapsedAndUpdateCountdown(_currTime);
		powerUpInvulnerability.checkElapsedAndUpdateCountdown(_currTime);
		if (powerUpLaser.checkElapsedAndUpdateCountdown(_currTime)) {
			laser.fire();
		}
		powerUpShrink.checkElapsedAndUpdateCountdown(_currTime);
		powerUpMachinegun.checkElapsedAndUpdateCountdown(_currTime);
		powerUpEnergySphere.checkElapsedAndUpdateCountdown(_currTime);
		
		// x is clamped to [-5, 5]. For z, a Speed of 10 with a 0.02 s frame and TimeManipulation
		// 0.5 advances 0.1.
		if (_moving) {
			_dt = Time.deltaTime;
			tmpVector.x = transform.localPosition.x + _horizontalSpeed * _touchDirection * _dt;
			tmpVector.x = Mathf.Min(5, Mathf.Max(-5, tmpVector.x));
			tmpVector.y = transform.localPosition.y;
			tmpVector.z = transform.localPosition.z + Speed * _dt * TimeManipulation;
			myTransform.localPosition = tmpVector;
			// The fall check runs right after the move, so it tests the ship's new position.
			checkIfFalling();
		}
		
		RepositionFollowingObjects();
	
		// Movement starts once the generator has built at least rowsAhead rows.
		if (!_moving && GenerateCubes.TheInstance.totRows >= GenerateCubes.TheInstance.rowsAhead) {
			startMoving();
		}
	}

	public void UnpauseNextUpdate() {
		_unpauseNextUpdate = true;
	}
	
	/// <summary>
	/// When the application returns from the background during a moving run, the pause menu opens.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		Debug.Log(string.Format("pauseStatus: {0}", pauseStatus));
		if (!pauseStatus && !_dontTriggerFocusEvent && _moving) {
			IsPaused = true;
		}
	}
	
	/// <summary>
	/// Once the level has ended, any assignment is forced to false. Unpausing does not restore
	/// Time.timeScale directly; ResumeFromPause does that after its countdown. Pausing stops any
	/// running countdown first.
	/// </summary>
	public bool IsPaused {
		get { return _ispaused; }
		set {
			if (_levelEnded) {
				_ispaused = false;
				return;
			}
			if (value != _ispaused) {
				if (value) {				
					StopCoroutine("ResumeFromPause");
					countdownSprite.enabled = false;
					_previouslySelected = UICamera.selectedObject;
					NGUITools.SetActive(pauseMenu, true);
					if (isMoving) {
						ShowCurrentLevelOverlay();
					}
					SoundtrackManager.TheInstance.Pause();
					Time.timeScale = 0;
				} else {
					NGUITools.SetActive(pauseMenu, false);
					if (isMoving) {
						HideCurrentLevelOverlay();
					}
					StartCoroutine("ResumeFromPause");
				}
				_ispaused = value;
			}
		}
	}
	
	/// <summary>
	/// Only the first request shows the overlay. For example, pause plus game over gives a count of
	/// 2, and it stays visible until two hides.
	/// </summary>
	public void ShowCurrentLevelOverlay() {
		if (currentLevelOverlay != null) {
			if (_currentLevelOverlayRequests == 0) {
				NGUITools.SetActive(currentLevelOverlay, true);
			}
			_currentLevelOverlayRequests++;
		}
	}
	
	/// <summary>
	/// A hide at a count of zero is ignored, so the count never goes negative.
	/// </summary>
	public void HideCurrentLevelOverlay() {
		if (currentLevelOverlay != null && _currentLevelOverlayRequests > 0) {
			_currentLevelOverlayRequests--;
			if (_currentLevelOverlayRequests == 0) {
				NGUITools.SetActive(currentLevelOverlay, false);
			}
		}
	}
	
	/// <summary>
	/// The result is clamped to MaximumSpeed. For example, 29 + 2 with a maximum of 30 gives 30.
	/// </summary>
	public void increaseSpeed() {
		Speed += SpeedIncrement;
		if (Speed > MaximumSpeed) {
			Speed = MaximumSpeed;
		}
		_horizontalSpeed = Speed * horizontalSpeedRatio;
		Voices.TheInstance.Play(Voices.VoiceEffect.faster);
		if (trail != null) {
			trail.setLength(Speed);
			trail.boostEffect();
		}
                if(resizableCollider != null){
                resizableCollider.resizeCollider( Speed );
                }
	}
	
	/// <summary>
	/// Speed never drops below the difficulty's start speed; a step from just above it stops there.
	/// </summary>
	public void decreaseSpeed() {
		// For example, with a start speed of 10, an increment of 2 and a Speed of 11, the new
		// value is max(9, 10) = 10.
		if (Speed > DifficultyManager.TheInstance.currentDifficultySettings.startSpeed) {
			Speed = Mathf.Max(Speed - SpeedIncrement, DifficultyManager.TheInstance.currentDifficultySettings.startSpeed);
			_horizontalSpeed = Speed * horizontalSpeedRatio;
			if (trail != null) {
				trail.setLength(Speed);
			}
                        if(resizableCollider != null){
                        resizableCollider.resizeCollider( Speed );
                        }
		}
	}
	
	/// <summary>
	/// Every 0.1 s of scaled time, this moves the generator one unit forward while it has fewer
	/// than rowsAhead rows. That fills the track in front of the waiting ship.
	/// </summary>
	private IEnumerator GenerateWhileWaiting() {
        while (true) {
    		if (_waiting && GenerateCubes.TheInstance.totRows < GenerateCubes.TheInstance.rowsAhead) {
                cubeGeneratorTransform.Translate(Vector3.forward);
            }
            yield return new WaitForSeconds(0.1F);
        }
	}
	
	private void OnTriggerEnter(Collider other) {
		handleCollision(other.gameObject);
	}
	
	private void OnCollisionEnter(Collision collision) {
		handleCollision(collision.gameObject);
	}
	
	/// <summary>
	/// True only while the shield is active or dissolving and neither the ghost-ship nor the
	/// invulnerability power-up is.
	/// </summary>
	public bool shouldDestroyObstacle() {
		return (powerUpShield.isActiveOrDissolving &&
		        (!powerUpGhostShip.isActiveOrDissolving) &&
		        (!powerUpInvulnerability.isActiveOrDissolving));
	}
	
	
	/// <summary>
	/// Only layer 8 objects count. Ghost ship and invulnerability ignore every hit. An enabled
	/// shield absorbs one hit. When the shield is neither enabled nor completely disabled, the hit
	/// is ignored.
	/// </summary>
	public void handleCollision(GameObject otherObject) {
		if ((!_died) && (otherObject.layer == 8) && (!powerUpGhostShip.isActiveOrDissolving) && (!powerUpInvulnerability.isActiveOrDissolving)) {
			if (shield.isEnabled) {
				breakShield(otherObject);
			} else if (shield.isCompletelyDisabled) {
				crash(otherObject.transform.position);
			}
		}
	}
	
	/// <summary>
	/// For a maximum of 100, scores give these stars: 100 or more gives 4, 70 to 99 gives 3, 40 to
	/// 69 gives 2, and below 40 gives 1. With a maximum of 0, any score of 0 or more gives 4.
	/// </summary>
	private int getStars(int score, int maximum) {
		if (score >= maximum) { // (score == maximum) sufficiente e piú coerente, ma devo tenere conto degli aggiornamenti multipli che tornano utili
			return 4;
		} else if (score >= maximum * 0.7) {
			return 3;
		} else if (score >= maximum * 0.4) {
			return 2;
		} else {
			return 1;
		}
	}
	public int Stars {
		get;
		private set;
	}
	/// <summary>
	/// Power-ups stop before the stars are computed. Progress is saved only when the score beats
	/// the stored one. Without a victory screen, the level restarts at once.
	/// </summary>
	public void levelCompleted(float popupMenuDelay) {
		disableAllPowerups();
		int score = UpdateScore.TheInstance.currentScore;
		int maximum = GenerateCubes.TheInstance.currentLevelMaxScore;
		Stars = getStars(score, maximum);
		causeOfDeath = deadBy.victory;
		sendGameStats();
		if (victoryScreen != null) {
			_levelEnded = true;
			UpdateScore.TheInstance.stopScoring();
			if (levelsDataManager.instance != null) {
				int previousScore = levelsDataManager.instance.getScore(CrossLevelVariables.instance.theme, CrossLevelVariables.instance.difficulty, CrossLevelVariables.instance.storyLevelNumber);
				if (score > previousScore) {
					levelsDataManager.instance.setScore(CrossLevelVariables.instance.theme, CrossLevelVariables.instance.difficulty, CrossLevelVariables.instance.storyLevelNumber, score);
					levelsDataManager.instance.setStars(CrossLevelVariables.instance.theme, CrossLevelVariables.instance.difficulty, CrossLevelVariables.instance.storyLevelNumber, Stars);
					// numberOfLevels - 1 is the last index. With 10 levels, finishing level 8
					// unlocks level 9, and finishing level 9 unlocks nothing.
					if (CrossLevelVariables.instance.storyLevelNumber < levelsDataManager.instance.numberOfLevels - 1) {
						levelsDataManager.instance.unlockLevel(CrossLevelVariables.instance.theme, CrossLevelVariables.instance.difficulty, CrossLevelVariables.instance.storyLevelNumber + 1, true);
					}
					levelsDataManager.instance.SaveToFile();
				}
			}
			StartCoroutine(AnimateVictory(popupMenuDelay));
		} else {
			RestartLevelNow();
		}
	}
	private void ShowVictoryMenu() {
		NGUITools.SetActive(victoryScreen, true);
		ShowCurrentLevelOverlay();
		// The next-level button is disabled only for the last level on extreme difficulty.
		bool isLastLevel = DifficultyManager.TheInstance.currentDifficultySettings.isLastLevel(CrossLevelVariables.instance.storyLevelNumber);
		starsManager stars = victoryScreen.gameObject.GetComponentInChildren<starsManager>();
		if (stars != null) {
			stars.stars = Stars;
			stars.setScore(UpdateScore.TheInstance.currentScore);
			if (isLastLevel && CrossLevelVariables.instance.difficulty == DifficultyManager.DifficultyLevel.extreme) {
				stars.disableNextLevelButton();
			}
		}
	}
	
	public void ShowLocalScoresWindow() {
		if (localScoresScreen != null) {
			NGUITools.SetActive(localScoresScreen, true);
			if (gameCenterButtonCollider == null) {
				// The first BoxCollider is cached for IsClickingGameCenter.
				gameCenterButtonCollider = localScoresScreen.GetComponentInChildren<BoxCollider>();
			}
		}
	}
	
	public void HideLocalScoresWindow() {
		if (localScoresScreen != null) {
			NGUITools.SetActive(localScoresScreen, false);
		}
	}
	
	/// <summary>
	/// The ship goes to maximum speed and the field of view widens. Because _levelEnded stops the
	/// camera from following, the ship flies away from the camera. The menu appears after half the
	/// delay. Speed drops to 0 once the ship has moved 80 rows past where this coroutine began.
	/// </summary>
	private IEnumerator AnimateVictory(float popupMenuDelay) {
		SoundtrackManager.TheInstance.fade(popupMenuDelay);
		float targetRow = Row + 80;
		_targetFOV = _fovVictory;
		autoAdjustFOV = true;
		Speed = MaximumSpeed;
		if (victoryTrail) {
			victoryTrail.enabled = true;
		}
		if (trail != null) {
			trail.setLength(Speed);
		}
		yield return new WaitForSeconds(popupMenuDelay * 0.5F);
		Voices.TheInstance.Play(Voices.VoiceEffect.levelCompleted);
		ShowVictoryMenu();
		while (Row < targetRow) {
			yield return new WaitForSeconds(0.1F);
		}
		Speed = 0;
	}
	
	private void endOfDemoReached () {
		if (endOfDemoScreen != null) {
			_levelEnded = true;
			NGUITools.SetActive(endOfDemoScreen, true);
		} else {
			RestartLevelNow();
		}
	}
	
	/// <summary>
	/// Without a game-over screen, the level restarts immediately. Otherwise steering, the trail,
	/// power-ups and scoring all stop before the screen is shown.
	/// </summary>
	private void levelFailed() {
		if (gameOverScreen != null) {
			_levelEnded = true;
			if (steerScript != null) {
				steerScript.Stop();
			}
			if (trail != null) {
				trail.turnOff();
			}
			disableAllPowerups();
			UpdateScore.TheInstance.stopScoring();
			NGUITools.SetActive(gameOverScreen, true);
			ShowCurrentLevelOverlay();
		} else {
			RestartLevelNow();
		}
	}
	
	/// <summary>
	/// Deactivates all eight handlers. Their Deactivated events also reset time manipulation, scale
	/// and cannon fire.
	/// </summary>
	private void disableAllPowerups() {
		powerUpShield.Deactivate();
		powerUpGhostShip.Deactivate();
		powerUpLaser.Deactivate();
		powerUpMachinegun.Deactivate();
		powerUpShrink.Deactivate();
		powerUpEnergySphere.Deactivate();
		powerUpTimeManipulation.Deactivate();
		powerUpInvulnerability.Deactivate();
	}
	
	/// <summary>
	/// A single hit buffer shared by every raycast in this class.
	/// </summary>
	private RaycastHit _hit;
	private bool _isFallingRight = false;
	private bool _isFallingLeft = false;
	public LayerMask fallLayerMask;
	
	private Vector3 _fallCenter0;
	private Vector3 _fallCenter1;
	private Vector3 _fallCenter2;
	private Vector3 _fallRight0;
	private Vector3 _fallLeft0;
	
	/// <summary>
	/// The check is skipped while invincible, not moving, invulnerable, or after a story level
	/// ends. Three centre rays (0.3 ahead, plus 0.1 behind at ±0.05 sideways) must each hit a layer
	/// 12 object within 3 units. Then side rays at ±0.2 choose the direction. If neither side ray
	/// hits layer 12, there is no fall.
	/// </summary>
	private void checkIfFalling() {
        if (invincibleMode
            || (!isMoving)
            || powerUpInvulnerability.isActiveOrDissolving
            || ((_levelEnded) && CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.story)) {
			return;
		}
		// Past ±4.5 the ship falls sideways at once. For example, x = 4.6 falls right.
		_fallCenter0 = myTransform.localPosition + (Vector3.forward * 0.3F);
		if (_fallCenter0.x < -4.5f) {
			fall(fallDirection.left);
		} else if (_fallCenter0.x > 4.5f) {
			fall(fallDirection.right);
		} else if (Physics.Raycast(_fallCenter0, Vector3.down, out _hit, 3, fallLayerMask) && _hit.transform.gameObject.layer == 12) {
			_fallCenter1 = myTransform.localPosition + (Vector3.back * 0.1F) + (Vector3.right * 0.05F);
			if (Physics.Raycast(_fallCenter1, Vector3.down, out _hit, 3, fallLayerMask) && _hit.transform.gameObject.layer == 12) {
				_fallCenter2 = myTransform.localPosition + (Vector3.back * 0.1F) + (Vector3.left * 0.05F);
				if (Physics.Raycast(_fallCenter2, Vector3.down, out _hit, 3, fallLayerMask) && _hit.transform.gameObject.layer == 12) {
					_fallRight0 = myTransform.localPosition + (Vector3.right * 0.2F);
					_fallLeft0 = myTransform.localPosition + (Vector3.left * 0.2F);
					_isFallingRight = Physics.Raycast(_fallRight0, Vector3.down, out _hit, 3, fallLayerMask);
					_isFallingRight = _isFallingRight && (_hit.transform.gameObject.layer == 12);
					_isFallingLeft = Physics.Raycast(_fallLeft0, Vector3.down, out _hit, 3, fallLayerMask);
					_isFallingLeft = _isFallingLeft && (_hit.transform.gameObject.layer == 12);
					if (_isFallingLeft && !_isFallingRight) {
						fall(fallDirection.left);
					} else if (_isFallingRight && !_isFallingLeft) {
						fall(fallDirection.right);
					} else if (_isFallingRight && _isFallingLeft) {
						fall(fallDirection.forward);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// In story mode, more than one ship left leads to a respawn, and the last ship leads to game
	/// over. Quick mode always resets. invincibleMode ignores crashes completely.
	/// </summary>
	public void crash(Vector3 impactPoint) {
        if (invincibleMode) {
            return;
        }
		_died = true;
		_endTime = Time.time;
		// The full step is restored here because a previous fall may have left it at one third.
		disintegrateScript.step = _originalDisintegrateStep;  
		disintegrateScript.disintegrate(true, false);
		causeOfDeath = deadBy.collision;
		if (CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.quick) {
			sendGameStats();
			float voiceTime = Voices.TheInstance.Play(Voices.VoiceEffect.explodeAndGameOver);
			WaitAndReset(voiceTime);
		} else if (CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.story) {
			if (UpdateScore.TheInstance.shipsLeft > 1) {
				float voiceTime = Voices.TheInstance.Play(Voices.VoiceEffect.explode);
				WaitAndRespawn(voiceTime);
			} else {
				sendGameStats();
				Voices.TheInstance.Play(Voices.VoiceEffect.explodeAndGameOver);
				levelFailed();
			}
		}
	}
	
	/// <summary>
	/// The disintegrate step is set to a third of the original. The disintegration itself waits for
	/// the shield and ghost effects to finish. The mode branching matches crash.
	/// </summary>
	private void fall(fallDirection direction) {
		_died = true;
		_endTime = Time.time;
		_falling = true;
		_fallDirection = direction;
		fallingSpeed = 1.0F;
		disintegrateScript.step = _originalDisintegrateStep * 0.33F;
		StartCoroutine(disintegrateWhenReady());
		causeOfDeath = deadBy.falling;
		if (CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.quick) {
			sendGameStats();
			float voiceTime = Voices.TheInstance.Play(Voices.VoiceEffect.fallAndGameOver);
			WaitAndReset(voiceTime);
		} else if (CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.story) {
			if (UpdateScore.TheInstance.shipsLeft > 1) {
				float voiceTime = Voices.TheInstance.Play(Voices.VoiceEffect.fall);
				WaitAndRespawn(voiceTime);
			} else {
				sendGameStats();
				Voices.TheInstance.Play(Voices.VoiceEffect.fallAndGameOver);
				levelFailed();
			}
		}
	}
	
	private IEnumerator disintegrateWhenReady() {
		while (powerUpGhostShip.isActiveOrDissolving || powerUpShield.isActiveOrDissolving) {
			yield return new WaitForSeconds(0.05F);
		}
		disintegrateScript.disintegrate(true, false);
	}
	
	/// <summary>
	/// The falling speed starts at 1 and grows by 1 per second. Because the vectors are negated,
	/// the forward case moves (0, -0.6, 0.9) times the speed: down and forward. The side cases also
	/// drift down and forward, toward their own side.
	/// </summary>
	private void animateFalling() {
		switch(_fallDirection) {
			case fallDirection.forward:
				transform.Rotate(-120 * Time.deltaTime, 0, 0);
				transform.Translate(    new Vector3 (0, 0.6F, -0.9F) * -fallingSpeed * Time.deltaTime , Space.World    );
				break;
			case fallDirection.left:
				transform.Rotate(0, 120 * Time.deltaTime, 0);
				transform.Translate(    (new Vector3 (1, 1, -0.9F)).normalized  * -fallingSpeed * Time.deltaTime  , Space.World    );
				break;
			case fallDirection.right:
				transform.Rotate(0, -120 * Time.deltaTime, 0);
				transform.Translate(    (new Vector3 (-1, 1, -0.9F)).normalized  * -fallingSpeed * Time.deltaTime  , Space.World    );
				break;
		}
		fallingSpeed += 1F * Time.deltaTime;
	}
	
	/// <summary>
	/// The death costs a score penalty and one speed step. Scoring pauses until doRespawn finishes,
	/// and the death row is passed on for placement.
	/// </summary>
	private void WaitAndRespawn(float waitTime) {
		// The run goes on, so this death's time does not end gameTime.
		_endTime = 0;
		disableAllPowerups();
		UpdateScore.TheInstance.applyDeathPenalty(GenerateCubes.TheInstance.currentLevelMaxScore);
		UpdateScore.TheInstance.pauseScoring();
		decreaseSpeed();
		if (trail != null) {
			trail.turnOff();
		}
		StartCoroutine(doRespawn(waitTime, Row));
	}
	
	/// <summary>
	/// The ship reappears respawnRows behind the death row, never below 0. For example, row 20 with
	/// 8 rows gives z = 12, and row 5 gives 0.
	/// </summary>
	private IEnumerator doRespawn(float waitTime, int rowOfDeath) {
		yield return new WaitForSeconds(waitTime);
		_falling = false;
		tmpVector.x = 0;
		tmpVector.y = _originalY;
		tmpVector.z = Mathf.Max(0, rowOfDeath - respawnRows);
		myTransform.localPosition = tmpVector;
		myTransform.localRotation = _originalRotation;
		GenerateCubes.TheInstance.adjustForRespawn(rowOfDeath);
		disintegrateScript.respawn();
		if (steerScript != null) {
			steerScript.GoStraight();
		}
		if (trail != null) {
			trail.setLength(Speed);
		}
		invulnerability.prepareInvulnerability();
		UpdateScore.TheInstance.updateShipsDisplay();
		// Update does not move the camera while _died is true, so this loop glides it back by
		// Speed/60 every 0.016 s. It stops when the camera-to-ship offset is back to
		// startingCameraZ.
		while (mainCameraTrasform.localPosition.z - myTransform.localPosition.z > startingCameraZ)
        {
            tmpVector.x = mainCameraTrasform.localPosition.x;
            tmpVector.y = mainCameraTrasform.localPosition.y;
            tmpVector.z = mainCameraTrasform.localPosition.z - (Speed / 60);
            mainCameraTrasform.localPosition = tmpVector;
            yield return new WaitForSeconds(0.016f);
        }
		UpdateScore.TheInstance.resumeScoring();
		powerUpInvulnerability.Activate();
		// Clearing _died last keeps Update inert until the camera is in place and invulnerability
		// is active.
		_died = false;
	}
	
	/// <summary>
	/// The quick-mode ending. Everything stops, and then either the end-of-demo screen appears or
	/// the restart is scheduled.
	/// </summary>
	private void WaitAndReset(float waitTime) {
		disableAllPowerups();
		if (steerScript != null) {
			steerScript.Stop();
		}
		if (trail != null) {
			trail.turnOff();
		}
		UpdateScore.TheInstance.stopScoring();
		SoundtrackManager.TheInstance.fade(0.1F);
		if (CrossLevelVariables.instance.demoMode && GenerateCubes.TheInstance.endOfDemo) {
			endOfDemoReached();
		} else {
			StartCoroutine(RestartLevel(waitTime));
		}
	}
	
	/// <summary>
	/// The time spent on name entry is taken out of waitTime. For example, 3 s minus the 2 s pause
	/// minus two 0.5 s polls leaves 0, and no further wait happens.
	/// </summary>
	private IEnumerator RestartLevel(float waitTime) {
                if (UpdateScore.TheInstance.enterName) {
                    _dontTriggerFocusEvent = true;
					yield return new WaitForSeconds(Mathf.Min(2, waitTime));
					waitTime -= Mathf.Min(2, waitTime);
                    NetworkScores.TheInstance.showEnterName();
                    while (!NetworkScores.TheInstance.doneSendingScore) {
                        yield return new WaitForSeconds(0.5F);
						waitTime-=0.5F;
                    }
                    _dontTriggerFocusEvent = false;
                }
		if (waitTime > 0) {
			yield return new WaitForSeconds(waitTime);
		}
		if (NetworkScores.TheInstance.useExternalService && ServicesManager.instance != null) {
			ShowLocalScoresWindow();
		}
		RestartLevelNow();
	}
	
	public void RestartLevelNow() {
		quickRestart();
	}

	/// <summary>
	/// A reusable vector for position writes, shared by movement, respawn and camera code.
	/// </summary>
	private Vector3 tmpVector = new Vector3(0,0,0);
	public int respawnRows = 8;
	public bool firstPerson;
	/// <summary>
	/// The camera angle used in first-person mode, pitched down 10 degrees.
	/// </summary>
	private Vector3 _camRotationEuler = new Vector3(10, 0, 0);
	/// <summary>
	/// 1 normally and 0.5 during time manipulation. It scales forward motion, generator movement,
	/// the easing rates and the audio pitch.
	/// </summary>
	public float TimeManipulation = 1.0f;
	private float _targetFOV = 60f;
	private Vector3 _targetScale;
	private Vector3 _scaleNormal = new Vector3(0.9f, 0.9f, 0.9f);
	private Vector3 _scaleShrink = new Vector3(0.6f, 0.6f, 0.6f);
	private float _fovNormal = 60;
	private float _fovTimeManip = 55;
	private float _fovVictory = 70;
	
	/// <summary>
	/// Outside first-person mode, the camera keeps only a fixed z offset from the ship. Following
	/// stops once the level ends.
	/// </summary>
	private void RepositionFollowingObjects() {
		// Assicuriamoci di ottenere l'effetto di moto relativo
		if (mainCameraTrasform && !_levelEnded) {
			if (firstPerson) {
				tmpVector.x = myTransform.localPosition.x;
				tmpVector.y = myTransform.localPosition.y + 1;
				tmpVector.z = myTransform.localPosition.z - 1;
				mainCameraTrasform.localPosition = tmpVector;
				mainCameraTrasform.eulerAngles = _camRotationEuler;
			} else {
                tmpVector.x = mainCameraTrasform.localPosition.x;
                tmpVector.y = mainCameraTrasform.localPosition.y;
				tmpVector.z = myTransform.localPosition.z + startingCameraZ;
                mainCameraTrasform.localPosition = tmpVector;
			}
		}
		
		// Assicuriamoci di ottenere l'effetto di moto relativo anche alle piaste generatrici
		if (cubeGeneratorTransform.localPosition.z - myTransform.localPosition.z < GenerateCubes.TheInstance.rowsAhead) {
			cubeGeneratorTransform.Translate(Vector3.forward * Speed * TimeManipulation * (_moving ? 1 : 4) * Time.deltaTime);
		}
	}
	
	public void startMoving() {
		_moving = true;
		_startTime = Time.time;
		_numOfFrames = 0;
		UpdateScore.TheInstance.startScoring();
	}
	
	public bool isMoving {
		get { return _moving; }
	}
	
	public bool isDead {
		get { return _died; }
	}
	
	public bool levelEnded {
		get { return _levelEnded; }
	}
	
	/// <summary>
	/// The cast truncates, so z = 12.9 is row 12.
	/// </summary>
	public int Row {
		get { return (int)myTransform.localPosition.z; }
	}
	
	/// <summary>
	/// Offset by 4 after truncation toward zero. For example, x = -4.5 gives 0, x = ±0.5 gives 4,
	/// and x = 4.9 gives 8.
	/// </summary>
	public int Column {
		get { return (int)myTransform.localPosition.x + 4; }
	}
	
	
	private int tempR;
	private int tempC;
	private bool tempBool;
	/// <summary>
	/// The first increment is at segment S, and each gap after it is one larger than the last. With
	/// S = 2, the increments fall at 2, 5, 9, 14 and 20. Segment 4 overshoots to 5, so it returns
	/// false. An S of 0 or less never matches.
	/// </summary>
	public bool isSpeedIncrement (int segment) {
		tempBool = false;
		if (SpeedIncrementSegments > 0) {
			tempR = SpeedIncrementSegments;
			tempC = 0;
			while (tempR < segment) {
				tempC++;
				tempR += (tempC + SpeedIncrementSegments);
			}
			tempBool = (segment == tempR);
		}
		return tempBool;
	}
	
	private int prevCd;
	private int cd;
	private float resumeAt;
	
	/// <summary>
	/// Real time is used because Time.timeScale is 0 during the countdown. Yielding null still runs
	/// every frame. There is no countdown before the run starts or after a quick-mode death.
	/// </summary>
	private IEnumerator ResumeFromPause() {
		if (!_waiting) {
			if (!_died || (CrossLevelVariables.instance.mode != CrossLevelVariables.gameMode.quick)) {
				resumeAt = Time.realtimeSinceStartup + 3;
				countdownSprite.enabled = true;
				prevCd = -1;
				while (Time.realtimeSinceStartup < resumeAt) {
					// Rounds up, so 2.3 s remaining shows 3.
					cd = (int)Mathf.Ceil(resumeAt - Time.realtimeSinceStartup);
					if (cd != prevCd) {
						countdownSprite.spriteName = "" + cd + "a";
						Voices.TheInstance.PlayCountdown(cd);
						prevCd = cd;
					}
					yield return null;
				}
				countdownSprite.enabled = false;
			}
		}
		
		Time.timeScale = 1;
		SoundtrackManager.TheInstance.Unpause();
		if (_previouslySelected != null) {
					UICamera.selectedObject = _previouslySelected;
		}
	}
	
	private void sendGameStats() {
		NetworkScores.TheInstance.sendGameStats(Row, Column);
	}
	
	// INIZIO GESTIONE POWERUP!
	
	
	public UISprite GhostCountdownSprite;
	/// <summary>
	/// Each sprite is passed to its PowerUpHandler in SetupPowerups, so these must be assigned
	/// before Awake runs.
	/// </summary>
	public UISprite ShieldCountdownSprite;
	public UISprite TimeCountdownSprite;
	public UISprite LaserCountdownSprite;
	public UISprite ShrinkCountdownSprite;
	public UISprite MachineGunCountdownSprite;
	public UISprite EnergySphereCountdownSprite;
	public UISprite InvulnerabilityCountdownSprite;
	
	/// <summary>
	/// Awake looks these up, and quickRestart looks them up again, from the current ship's
	/// hierarchy.
	/// </summary>
	internal PlayerShield shield;
	internal PlayerGhostShip ghostShip;
	internal PlayerInvulnerability invulnerability;
	internal FireLaser laser;
	internal FireCannon cannon;
	internal PlayerEnergySphere energySphere;
	
	public  PowerUpHandler powerUpShield;
	public  PowerUpHandler powerUpGhostShip;
	public  PowerUpHandler powerUpLaser;
	public  PowerUpHandler powerUpTimeManipulation;
	public  PowerUpHandler powerUpShrink;
	public  PowerUpHandler powerUpMachinegun;
	public  PowerUpHandler powerUpEnergySphere;
	public  PowerUpHandler powerUpInvulnerability;
	
	/// <summary>
	/// Fresh handlers are built on every call, which discards the old timers. Only time
	/// manipulation, shrink and machine gun react through events. The field-of-view and scale
	/// targets also return to normal here.
	/// </summary>
	private void SetupPowerups() {
		
		powerUpShield = new PowerUpHandler(powerUpShieldDuration, ShieldCountdownSprite, true, shield, true);
		powerUpGhostShip = new PowerUpHandler(powerUpGhostShipDuration, GhostCountdownSprite, true, ghostShip, true);
		powerUpLaser = new PowerUpHandler(laserChargeTime, LaserCountdownSprite, false, null, true);
		_targetFOV = _fovNormal;
		
		powerUpTimeManipulation = new PowerUpHandler(powerUpTimeManipulationDuration, TimeCountdownSprite, true, null, true);
		powerUpTimeManipulation.Activated += new System.EventHandler(timeManipulationActivated);
		powerUpTimeManipulation.Deactivated += new System.EventHandler(timeManipulationDeactivated);
		_targetScale = _scaleNormal;
		
		powerUpShrink = new PowerUpHandler(shrinkDuration, ShrinkCountdownSprite, true, null, true);
		powerUpShrink.Activated += new System.EventHandler(shrinkActivated);
		powerUpShrink.Deactivated += new System.EventHandler(shrinkDeactivated);
		
		powerUpMachinegun = new PowerUpHandler(machineGunDuration, MachineGunCountdownSprite, true, null, true);
		powerUpMachinegun.Activated += new System.EventHandler(cannonActivated);
		powerUpMachinegun.Deactivated += new System.EventHandler(cannonDeactivated);
		
		powerUpEnergySphere = new PowerUpHandler(energySphereDuration, EnergySphereCountdownSprite, true, energySphere, true);
		powerUpInvulnerability = new PowerUpHandler(invulnerabilityDuration, InvulnerabilityCountdownSprite, true, invulnerability, true);
	}
	
	
	/// <summary>
	/// Halves the game speed and narrows the field of view to 55, and the audio pitch follows.
	/// </summary>
	private void timeManipulationActivated(System.Object sender, System.EventArgs e) {
		TimeManipulation = 0.5f;
		_targetFOV = _fovTimeManip;
		setAudioSpeed();
	}
	
	private void timeManipulationDeactivated(System.Object sender, System.EventArgs e) {
		TimeManipulation = 1.0f;
		_targetFOV = _fovNormal;
		setAudioSpeed();
	}
	
	private void cannonActivated(System.Object sender, System.EventArgs e) {
		if (cannon != null) {
			cannon.StartFiring();
		}
	}
	
	private void cannonDeactivated(System.Object sender, System.EventArgs e) {
		if (cannon != null) {
			cannon.StopFiring();
		}
	}
	
	private void shrinkActivated(System.Object sender, System.EventArgs e) {
		_targetScale = _scaleShrink;
	}
	
	private void shrinkDeactivated(System.Object sender, System.EventArgs e) {
		_targetScale = _scaleNormal;
	}
	
	public AudioClip shieldBrokenSound;
	
	private void breakShield(GameObject obstacle) {
		powerUpShield.Deactivate();
		if (shieldBrokenSound) {
			SoundMixer.TheInstance.playClip(shieldBrokenSound);
		}
	}
	
	/// <summary>
	/// The pitch equals TimeManipulation, so time manipulation plays audio at half pitch.
	/// </summary>
	private void setAudioSpeed() {
		SoundtrackManager.TheInstance.changePitch(TimeManipulation);
		SoundMixer.TheInstance.changePitch(TimeManipulation);
	}
	
	// FINE GESTIONE POWERUP!
	// INIZIO GESTIONE FOV
	
	
	private int _tmpDir;
	private Vector3 _tmpVector;
	/// <summary>
	/// The rate is Speed × 5 × TimeManipulation degrees per second, and it snaps to the target on
	/// overshoot. For example, at Speed 10, going from 60 to 70 takes 0.2 s.
	/// </summary>
	private void adjustFOV() {
		_tmpDir = (mainCamera.fieldOfView > _targetFOV ? -1 : 1);
		mainCamera.fieldOfView += Time.deltaTime * _tmpDir * TimeManipulation * Speed * 5;
		bool overshot = (_tmpDir > 0 ? (mainCamera.fieldOfView > _targetFOV) : (mainCamera.fieldOfView < _targetFOV));
		if (overshot) {
			mainCamera.fieldOfView = _targetFOV;
		}
	}
	
	public bool autoAdjustFOV {
		get; 
		set;
	}
	public void setTargetFOV(float fov) {
		_targetFOV = fov;
	}
	
	/// <summary>
	/// Only x is compared, because both targets are uniform. For example, at Speed 10 the scale
	/// changes by 2 per second, so 0.9 to 0.6 takes 0.15 s.
	/// </summary>
	private void adjustScale() {
		_tmpDir = (myTransform.localScale.x > _targetScale.x ? -1 : 1);
		_tmpVector = myTransform.localScale + (Vector3.one * Time.deltaTime * _tmpDir * TimeManipulation * Speed * 0.2f);
		bool overshot = (_tmpDir > 0 ? (_tmpVector.x > _targetScale.x) : (_tmpVector.x < _targetScale.x));
		if (overshot) {
			_tmpVector = _targetScale;
		}
		myTransform.localScale = _tmpVector;
	}

	public bool atMaximumSpeed() {
		return (Speed >= MaximumSpeed);
	}

	// INIZIO MENÙ PAUSA
	
	private void disableIfActive(GameObject NGUIObject) {
		// Tolerates an unassigned screen and only deactivates objects that are active.
		if (NGUIObject != null) {
			if (NGUIObject.gameObject.activeSelf) {
				NGUITools.SetActive(NGUIObject, false);
			}
		}
	}
	
	/// <summary>
	/// Stopping all coroutines first cancels any pending respawn, victory, countdown or waiting
	/// routine. Calling Start again resets the run state, and the final IsPaused = false runs after
	/// _levelEnded is cleared so the setter takes effect.
	/// </summary>
	private void quickRestart() { // NON aiuta quando ci sono le transizioni di livello
		StopAllCoroutines();
		disableAllPowerups();
		HideCurrentLevelOverlay();
		disableIfActive(victoryScreen);
		disableIfActive(gameOverScreen);
		disableIfActive(endOfDemoScreen);
		
		GameObject myShipToDestroy = myShip.gameObject;
		// Destroy takes effect only at the end of the frame. Detaching the ship first keeps the
		// lookups below from finding its components.
		myShipToDestroy.transform.parent = null;
		Destroy(myShipToDestroy);
		
		tmpVector.x = 0;
		tmpVector.y = _originalY;
		tmpVector.z = 0;
		myTransform.localPosition = tmpVector;
		myTransform.localRotation = _originalRotation;
		InstantiateShip();
		
		shield = this.gameObject.GetComponentInChildren<PlayerShield>();
		ghostShip = this.gameObject.GetComponentInChildren<PlayerGhostShip>();
		invulnerability = this.gameObject.GetComponentInChildren<PlayerInvulnerability>();
		laser = this.gameObject.GetComponentInChildren<FireLaser>();
		cannon = this.gameObject.GetComponentInChildren<FireCannon>();
		energySphere = this.gameObject.GetComponentInChildren<PlayerEnergySphere>();
		disintegrateScript = this.gameObject.GetComponentInChildren<DisintegrateMaterial>();
		_originalDisintegrateStep = disintegrateScript.step;  
		Time.timeScale = 1;
		steerScript = this.gameObject.GetComponentInChildren<SteerShip>();
		trail = this.gameObject.GetComponentInChildren<PlayerTrail>();
		victoryTrail = this.gameObject.GetComponentInChildren<TrailRenderer>();
		causeOfDeath = deadBy.unknown;
		SetupPowerups();
		Stars = -1;
		MaximumSpeed = _originalMaxSpeed;
		
		// _levelEnded is cleared before RepositionFollowingObjects so the camera snaps back to the
		// ship.
		_levelEnded = false;
		
		RepositionFollowingObjects();
		GenerateCubes.TheInstance.quickRestart();
		GenerateCylinders.TheInstance.quickRestart();
		Voices.TheInstance.quickRestart();
		SoundtrackManager.TheInstance.quickRestart();
		UpdateScore.TheInstance.quickRestart();
		NetworkScores.TheInstance.quickRestart();
		
		System.GC.Collect();
		Start();
		// If the game was paused, this hides the menu and starts ResumeFromPause. Because Start
		// has set _waiting, that coroutine skips the countdown and restores audio right away.
		IsPaused = false;
		_dontTriggerFocusEvent = false;
	}
}
